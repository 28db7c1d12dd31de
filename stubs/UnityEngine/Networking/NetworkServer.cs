// Stand-in for UNET's UnityEngine.Networking.NetworkServer: listens for other stations over TCP, hands each message to the handler registered for its type, spawns objects (giving them their network ids) and tells the connected clients of its scene objects, and sends the changed state of its objects' network behaviours to them. A client that connects is ready at once: it gets the scene objects spawned so far, then Connect (engine networking stand-in, not the engine's code).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking
{
    public sealed class NetworkServer
    {
        private static readonly List<NetworkConnection> connectionList = new List<NetworkConnection>();
        private static readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
        private static readonly Dictionary<NetworkBehaviour, float> lastSent = new Dictionary<NetworkBehaviour, float>();
        private static TcpListener listener;
        private static int nextConnectionId;

        public static bool active { get; set; }
        public static bool localClientActive => ClientScene.localClient != null;
        public static int listenPort { get; private set; }
        /// <summary>The connections of the clients on other stations.</summary>
        public static ReadOnlyCollection<NetworkConnection> connections { get; } = new ReadOnlyCollection<NetworkConnection>(connectionList);

        public static bool Listen(string ipAddress, int serverPort)
        {
            Stop();
            try
            {
                listener = new TcpListener(IPAddress.Parse(ipAddress), serverPort);
                listener.Start();
            }
            catch (Exception e) when (e is SocketException || e is FormatException || e is ArgumentOutOfRangeException)
            {
                Debug.LogError("NetworkServer cannot listen at " + ipAddress + ":" + serverPort + ": " + e.Message);
                listener = null;
                return false;
            }
            listenPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            active = true;
            var accepting = listener;
            new Thread(() => Accept(accepting)) { IsBackground = true, Name = "Network server" }.Start();
            NetworkLoop.Start();
            return true;
        }

        private static void Accept(TcpListener accepting)
        {
            try
            {
                while (true)
                {
                    var socket = accepting.AcceptTcpClient();
                    var conn = new NetworkConnection(socket) { address = ((IPEndPoint)socket.Client.RemoteEndPoint).Address.ToString() };
                    NetworkLoop.Received(conn, MsgType.Connect, null);
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) { }
        }

        /// <summary>The engine's reset: stops listening, closes the clients' connections and forgets the handlers.</summary>
        internal static void Reset()
        {
            Stop();
            handlers.Clear();
            NetworkLoop.Clear();
            active = false;
        }

        private static void Stop()
        {
            listener?.Stop();
            listener = null;
            foreach (var conn in connectionList) conn.Disconnect();
            connectionList.Clear();
            lastSent.Clear();
        }

        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler) => handlers[msgType] = handler;
        public static void UnregisterHandler(short msgType) => handlers.Remove(msgType);

        /// <summary>A frame (or Connect, Disconnect) from a client, on the main thread.</summary>
        internal static void Handle(NetworkConnection conn, short type, byte[] payload)
        {
            if (type == MsgType.Connect)
            {
                if (!active) { conn.Disconnect(); return; }
                conn.connectionId = ++nextConnectionId;
                conn.isReady = true;
                connectionList.Add(conn);
                foreach (var identity in NetworkIdentity.Spawned())
                    if (identity.sceneId != 0) conn.Send(MsgType.ObjectSpawnScene, new ObjectSpawnSceneMessage { netId = identity.netId, sceneId = identity.sceneId });
                conn.Send(MsgType.Connect, new EmptyMessage());
                conn.StartReceiving();
            }
            else if (type == MsgType.Disconnect)
            {
                if (!connectionList.Remove(conn)) return;
                conn.Disconnect();
            }
            if (!handlers.TryGetValue(type, out var handler)) return;
            handler(new NetworkMessage { msgType = type, conn = conn, reader = new NetworkReader(payload) });
        }

        public static void Spawn(GameObject obj)
        {
            var identity = obj == null ? null : obj.GetComponent<NetworkIdentity>();
            if (identity == null) { Debug.LogError("SpawnObject " + obj + " has no NetworkIdentity. Please add a NetworkIdentity to " + obj); return; }
            if (!active) { Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server."); return; }
            if (!identity.netId.IsEmpty()) return;
            identity.AssignId();
            if (identity.sceneId == 0) return;
            foreach (var conn in connectionList) conn.Send(MsgType.ObjectSpawnScene, new ObjectSpawnSceneMessage { netId = identity.netId, sceneId = identity.sceneId });
        }

        public static void Destroy(GameObject obj)
        {
            if (obj == null) return;
            obj.GetComponent<NetworkIdentity>()?.ClearId();
            Object.Destroy(obj);
        }

        /// <summary>
        /// Each frame, the network behaviours of the spawned objects whose state changed (a dirty
        /// bit set) send it to the clients, at most once a send interval each.
        /// </summary>
        internal static void Update()
        {
            if (!active || connectionList.Count == 0) return;
            foreach (var identity in NetworkIdentity.Spawned())
            {
                var behaviours = identity.GetComponents<NetworkBehaviour>();
                for (int i = 0; i < behaviours.Length; i++)
                {
                    var behaviour = behaviours[i];
                    if (behaviour.DirtyBits == 0) continue;
                    if (lastSent.TryGetValue(behaviour, out var at) && Time.time - at < behaviour.GetNetworkSendInterval()) continue;
                    lastSent[behaviour] = Time.time;
                    var writer = new NetworkWriter();
                    writer.StartMessage(MsgType.UpdateVars);
                    writer.Write(identity.netId);
                    writer.WritePackedUInt32((uint)i);
                    behaviour.OnSerialize(writer, false);
                    writer.FinishMessage();
                    behaviour.ClearAllDirtyBits();
                    foreach (var conn in connectionList.ToArray()) conn.SendWriter(writer, behaviour.GetNetworkChannel());
                }
            }
        }
    }

    /// <summary>UNET's message telling a client which of its scene objects a network id names.</summary>
    internal class ObjectSpawnSceneMessage : MessageBase
    {
        public NetworkInstanceId netId;
        public uint sceneId;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(netId);
            writer.WritePackedUInt32(sceneId);
        }

        public override void Deserialize(NetworkReader reader)
        {
            netId = reader.ReadNetworkId();
            sceneId = reader.ReadPackedUInt32();
        }
    }

    /// <summary>UNET's message with no content.</summary>
    internal class EmptyMessage : MessageBase
    {
    }
}
