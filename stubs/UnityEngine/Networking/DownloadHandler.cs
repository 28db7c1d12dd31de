// Stand-in for UnityEngine.Networking.DownloadHandler: keeps the received bytes (engine networking stand-in, not the engine's code).
namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : System.IDisposable
    {
        protected byte[] received;
        internal virtual void Receive(byte[] bytes, string source) => received = bytes;
        public void Dispose() { }
    }
}
