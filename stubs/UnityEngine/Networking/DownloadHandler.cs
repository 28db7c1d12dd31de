// Stand-in for UnityEngine.Networking.DownloadHandler and DownloadHandlerBuffer: the received bytes and text (engine networking stand-in, not the engine's code).
namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : System.IDisposable
    {
        protected byte[] received;
        public bool isDone => received != null;
        public byte[] data => received;
        public string text => received == null ? null : System.Text.Encoding.UTF8.GetString(received);
        internal virtual void Receive(byte[] bytes, string source) => received = bytes;
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }
}
