using System;
using System.Collections.Generic;
using TellaDor.Services.Network.Messages;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    /// <summary>
    /// Messages over the simulator's connection. Nothing is sent while it is not connected; when
    /// this simulator is the host, its client and server parts reach each other directly, and the
    /// other stations through the server's connections.
    /// </summary>
    public class NetworkMessageService : INetworkMessageService
    {
        private class ClientHandler
        {
            public NetworkMessageID id;
            public Func<BaseNetMessage> create;
            public Action<BaseNetMessage> handler;
        }

        private readonly INetworkService network;
        private readonly Dictionary<NetMessageType, NetworkMessageDelegate> serverHandlers = new Dictionary<NetMessageType, NetworkMessageDelegate>();
        private readonly List<ClientHandler> clientHandlers = new List<ClientHandler>();

        public NetworkMessageService(INetworkService network)
        {
            this.network = network;
        }

        public void RegisterServerMessageHandler(NetMessageType type, NetworkMessageDelegate handler)
        {
            serverHandlers[type] = handler;
            NetworkServer.RegisterHandler((short)type, handler);
        }

        /// <summary>
        /// Messages of this kind from the server reach the handler, whether the server is this
        /// simulator's own or another station's.
        /// </summary>
        public NetworkMessageID RegisterClientMessageHandler<T>(NetMessageType type, Action<BaseNetMessage> handler) where T : BaseNetMessage, new()
        {
            var entry = new ClientHandler { id = new NetworkMessageID(type), create = () => new T(), handler = handler };
            clientHandlers.Add(entry);
            foreach (var client in NetworkClient.allClients)
                client.RegisterHandler((short)type, message => Deliver(type, Rest(message.reader)));
            return entry.id;
        }

        /// <summary>
        /// The server passes messages of this kind on to the clients other than the sender: the
        /// other stations, and the host's own client when another station sent it.
        /// </summary>
        public void RegisterServerBroadcastOthers<T>(NetMessageType type) where T : BaseNetMessage, new()
        {
            if (serverHandlers.ContainsKey(type)) return;
            RegisterServerMessageHandler(type, message =>
            {
                var bytes = Rest(message.reader);
                var received = new T();
                received.Deserialize(new NetworkReader(bytes));
                foreach (var conn in NetworkServer.connections)
                    if (conn != message.conn) conn.Send((short)type, received);
                if (message.conn != network.Connection) Deliver(type, bytes);
            });
        }

        public event Action<NetError> onNetError;

        /// <summary>
        /// The error is logged; when this simulator is the host, its server part hears it.
        /// </summary>
        public void ClientSendErrorMessage(NetError error)
        {
            UnityEngine.Debug.LogWarning("Network error " + error);
            if (network.IsConnected() && network.IsHost()) onNetError?.Invoke(error);
        }

        public void UnRegisterClientMessageHandler(NetworkMessageID id)
        {
            clientHandlers.RemoveAll(h => h.id == id);
        }

        public void ClientSendMessageToServer(NetMessageType type, BaseNetMessage message)
        {
            if (!network.IsConnected()) return;
            if (!network.IsHost())
                network.Connection.Send((short)type, message);
            else if (serverHandlers.TryGetValue(type, out var handler))
                handler(new NetworkMessage { msgType = (short)type, conn = network.Connection, reader = new NetworkReader(Bytes(message)) });
        }

        /// <summary>
        /// A request with no content.
        /// </summary>
        public void ClientSendMessageToServer(NetMessageType type)
        {
            ClientSendMessageToServer(type, new EmptyNetMessage());
        }

        public void UnRegisterServerMessageHandler(NetMessageType type)
        {
            serverHandlers.Remove(type);
            NetworkServer.UnregisterHandler((short)type);
        }

        /// <summary>
        /// To the host's own client directly; to another station's client over its connection.
        /// </summary>
        public void ServerSendMessageToClient(NetworkConnection conn, NetMessageType type, BaseNetMessage message)
        {
            if (!network.IsConnected()) return;
            if (conn == network.Connection) Deliver(type, Bytes(message));
            else conn?.Send((short)type, message);
        }

        private void Deliver(NetMessageType type, byte[] bytes)
        {
            foreach (var entry in clientHandlers.FindAll(h => h.id.type == type))
            {
                var received = entry.create();
                received.Deserialize(new NetworkReader(bytes));
                entry.handler(received);
            }
        }

        /// <summary>
        /// What is left to read of a message.
        /// </summary>
        private static byte[] Rest(NetworkReader reader)
        {
            return reader.ReadBytes(reader.Length - (int)reader.Position);
        }

        private static byte[] Bytes(BaseNetMessage message)
        {
            var writer = new NetworkWriter();
            message.Serialize(writer);
            return writer.ToArray();
        }
    }
}
