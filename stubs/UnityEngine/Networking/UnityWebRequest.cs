// Stand-in for UnityEngine.Networking.UnityWebRequest: local file paths and file:// addresses are read from disk; other addresses are not fetched and end in a connection error (engine networking stand-in, not the engine's code).
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public ulong downloadedBytes { get; private set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string path = url ?? "";
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = path.Substring(7);
            if (!path.Contains("://") && File.Exists(path))
            {
                var data = File.ReadAllBytes(path);
                downloadedBytes = (ulong)data.Length;
                downloadHandler?.Receive(data, path);
            }
            else if (!path.Contains("://"))
            {
                isNetworkError = true;
                error = "Cannot connect to destination host";
            }
            else
            {
                isNetworkError = true;
                error = "Cannot resolve destination host";
            }
            // The request is finished before SendWebRequest returns, so isDone is already true,
            // unlike Unity, where the request completes on later frames.
            isDone = true;
            var op = new UnityWebRequestAsyncOperation();
            op.Complete();
            return op;
        }

        /// <summary>
        /// This releases nothing, not even the download handler, unlike Unity, whose Dispose also
        /// disposes the handler unless told not to.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }
}
