// Stand-in for UNET's per-frame network update (NetworkIdentity.UNetStaticUpdate in the engine's player loop): at the start of each frame it hands the frames that the connections received to their server or client, on the main thread, then sends the changed state of the server's objects (engine networking stand-in, not the engine's code).
using System.Collections.Concurrent;

namespace UnityEngine.Networking
{
    internal static class NetworkLoop
    {
        private static readonly ConcurrentQueue<(NetworkConnection conn, short type, byte[] payload)> received = new ConcurrentQueue<(NetworkConnection, short, byte[])>();

        /// <summary>Joins the engine's frames; called when a server listens or a client connects.</summary>
        public static void Start()
        {
            EngineHost.FrameStarted -= Update;
            EngineHost.FrameStarted += Update;
        }

        public static void Received(NetworkConnection conn, short type, byte[] payload) => received.Enqueue((conn, type, payload));

        public static void Clear() => received.Clear();

        public static void Update()
        {
            while (received.TryDequeue(out var frame))
            {
                if (frame.conn.client != null) frame.conn.client.Handle(frame.type, frame.payload);
                else NetworkServer.Handle(frame.conn, frame.type, frame.payload);
            }
            NetworkServer.Update();
        }
    }
}
