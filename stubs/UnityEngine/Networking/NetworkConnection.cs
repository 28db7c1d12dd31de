// Stand-in for UNET's NetworkConnection: a connection's id and address; with no transport, sends report failure (engine networking stand-in, not the engine's code).
namespace UnityEngine.Networking
{
    public class NetworkConnection
    {
        public int connectionId;
        public string address;
        public bool isReady;
        public bool isConnected => false;
        public bool Send(short msgType, MessageBase msg) => false;
        public bool SendByChannel(short msgType, MessageBase msg, int channelId) => false;
        public bool SendUnreliable(short msgType, MessageBase msg) => false;
        public bool SendWriter(NetworkWriter writer, int channelId) => false;
        public void Disconnect() { }
    }
}
