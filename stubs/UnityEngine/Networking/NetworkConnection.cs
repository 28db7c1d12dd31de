// Stand-in for UNET's NetworkConnection: a connection to another station over TCP (loopback in practice), carrying UNET's frames (payload size, message type, payload); what it receives is handed to the main thread's network update. A connection made with no transport, like the host's local one, sends nothing (engine networking stand-in, not the engine's code).
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking
{
    public class NetworkConnection
    {
        public int connectionId;
        public string address;
        public bool isReady;

        private readonly TcpClient socket;
        private NetworkStream stream;
        private readonly bool local;

        /// <summary>The client whose connection to its server this is; null for a server's connection to a client.</summary>
        internal NetworkClient client;

        public NetworkConnection() { }

        internal NetworkConnection(TcpClient socket)
        {
            this.socket = socket;
            socket.NoDelay = true;
            stream = socket.GetStream();
        }

        internal NetworkConnection(bool local)
        {
            this.local = local;
            isReady = local;
        }

        public bool isConnected => local || stream != null;

        public bool Send(short msgType, MessageBase msg)
        {
            var writer = new NetworkWriter();
            writer.StartMessage(msgType);
            msg.Serialize(writer);
            writer.FinishMessage();
            return SendWriter(writer, Channels.DefaultReliable);
        }

        /// <summary>Sends a message the writer holds whole (StartMessage to FinishMessage).</summary>
        public bool SendWriter(NetworkWriter writer, int channelId)
        {
            if (stream == null) return false;
            try
            {
                var bytes = writer.ToArray();
                stream.Write(bytes, 0, bytes.Length);
                return true;
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                Disconnect();
                return false;
            }
        }

        public void Disconnect()
        {
            stream = null;
            socket?.Close();
        }

        /// <summary>Reads one frame: its type and payload, or null once the connection is closed.</summary>
        internal (short type, byte[] payload)? ReadFrame()
        {
            var header = ReadExactly(4);
            if (header == null) return null;
            var payload = ReadExactly(BitConverter.ToUInt16(header, 0));
            if (payload == null) return null;
            return (BitConverter.ToInt16(header, 2), payload);
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                var s = stream;
                int n = s == null ? 0 : s.Read(buffer, read, count - read);
                if (n <= 0) return null;
                read += n;
            }
            return buffer;
        }

        /// <summary>Sets the read timeout of the socket in milliseconds (0: none).</summary>
        internal int ReceiveTimeout { set => socket.ReceiveTimeout = value; }

        /// <summary>Reads frames on a thread of its own and queues them for the main thread; a closed connection queues a Disconnect.</summary>
        internal void StartReceiving()
        {
            var thread = new Thread(() =>
            {
                try
                {
                    for (var frame = ReadFrame(); frame != null; frame = ReadFrame())
                        NetworkLoop.Received(this, frame.Value.type, frame.Value.payload);
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { }
                NetworkLoop.Received(this, MsgType.Disconnect, null);
            }) { IsBackground = true, Name = "Network connection " + address };
            thread.Start();
        }

        public override string ToString() => "connection " + connectionId + " (" + address + ")";
    }
}
