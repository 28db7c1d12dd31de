// Stand-in for UnityEngine.WWW: file:// and plain paths are read from disk at once; other addresses are not fetched and report an error (engine stand-in, not the engine's code).
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly byte[] data;

        public WWW(string url)
        {
            this.url = url;
            string path = url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
            if (path != null && !path.Contains("://") && File.Exists(path)) data = File.ReadAllBytes(path);
            else error = "Cannot connect to destination host";
        }

        public string url { get; }
        public string error { get; }
        public override bool keepWaiting => false;

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (data != null) t.LoadImage(data);
                return t;
            }
        }

        public void Dispose() { }
    }
}
