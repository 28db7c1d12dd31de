// Stand-in for UNET's UnityEngine.Networking.NetworkClient: no client is connected (engine networking stand-in, not the engine's code).
namespace UnityEngine.Networking
{
    public class NetworkClient
    {
        public static bool active => false;
        public bool isConnected => false;
        public NetworkConnection connection => null;
        public bool Send(short msgType, MessageBase msg) => false;
        public void RegisterHandler(short msgType, NetworkMessageDelegate handler) { }
        public void UnregisterHandler(short msgType) { }
    }
}
