// Stand-in for UNET's UnityEngine.Networking.NetworkClient: connects to a server on another station over TCP and hands each message it receives to the handler registered for its type, on the main thread. Connecting waits (a few seconds at most) for the server to answer with its scene objects, so the Connect or Disconnect handler has run when Connect returns (engine networking stand-in, not the engine's code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace UnityEngine.Networking
{
    public class NetworkClient
    {
        private const int ConnectTimeoutMs = 5000;

        private readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();

        public static List<NetworkClient> allClients { get; } = new List<NetworkClient>();
        public static bool active { get; private set; }

        public bool isConnected { get; private set; }
        public NetworkConnection connection { get; private set; }

        public NetworkClient()
        {
            allClients.Add(this);
        }

        internal static NetworkClient Local()
        {
            var client = new NetworkClient { connection = new NetworkConnection(true) { address = "localClient" }, isConnected = true };
            active = true;
            return client;
        }

        /// <summary>
        /// UNET's Connect returns at once and connects in the background, reporting the outcome
        /// later through the Connect or Disconnect handler; this stub blocks here instead, and on
        /// failure it logs a warning and calls the Disconnect handler before returning.
        /// </summary>
        public void Connect(string serverIp, int serverPort)
        {
            active = true;
            connection = new NetworkConnection { address = serverIp };
            try
            {
                var socket = new TcpClient();
                if (!socket.ConnectAsync(serverIp, serverPort).Wait(ConnectTimeoutMs)) throw new TimeoutException("no answer");
                connection = new NetworkConnection(socket) { address = serverIp, client = this, ReceiveTimeout = ConnectTimeoutMs };
                for (var frame = connection.ReadFrame(); frame?.type != MsgType.Connect; frame = connection.ReadFrame())
                {
                    if (frame == null) throw new IOException("closed by the server");
                    Handle(frame.Value.type, frame.Value.payload);
                }
                connection.ReceiveTimeout = 0;
            }
            catch (Exception e) when (e is SocketException || e is IOException || e is TimeoutException || e is AggregateException || e is ArgumentException)
            {
                connection.Disconnect();
                Debug.LogWarning("NetworkClient cannot connect to " + serverIp + ":" + serverPort + ": " + (e is AggregateException ? e.InnerException.Message : e.Message));
                Invoke(MsgType.Disconnect, null);
                return;
            }
            connection.isReady = true;
            isConnected = true;
            connection.StartReceiving();
            NetworkLoop.Start();
            Invoke(MsgType.Connect, null);
        }

        public bool Send(short msgType, MessageBase msg) => connection != null && connection.Send(msgType, msg);

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler) => handlers[msgType] = handler;

        /// <summary>The engine's reset: closes every client's connection.</summary>
        internal static void Reset()
        {
            foreach (var client in allClients) client.connection?.Disconnect();
            allClients.Clear();
            ClientScene.Reset();
            active = false;
        }

        /// <summary>A frame (or Disconnect) from the server.</summary>
        internal void Handle(short type, byte[] payload)
        {
            switch (type)
            {
                case MsgType.ObjectSpawnScene:
                    var spawn = new NetworkReader(payload).ReadMessage<ObjectSpawnSceneMessage>();
                    ClientScene.SpawnSceneObject(spawn.netId, spawn.sceneId);
                    return;
                case MsgType.UpdateVars:
                    ClientScene.UpdateVars(new NetworkReader(payload));
                    return;
                case MsgType.Disconnect:
                    if (!isConnected) return;
                    isConnected = false;
                    connection.Disconnect();
                    break;
            }
            Invoke(type, payload);
        }

        private void Invoke(short type, byte[] payload)
        {
            if (handlers.TryGetValue(type, out var handler))
                handler(new NetworkMessage { msgType = type, conn = connection, reader = new NetworkReader(payload) });
        }
    }
}
