using System;
using System.Collections.Generic;
using TellaDor.Services.Network.Messages;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    /// <summary>
    /// Messages over the simulator's connection. Nothing is sent while it is not connected; when
    /// this simulator is the host, its client and server parts reach each other directly.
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
        }

        public NetworkMessageID RegisterClientMessageHandler<T>(NetMessageType type, Action<BaseNetMessage> handler) where T : BaseNetMessage, new()
        {
            var entry = new ClientHandler { id = new NetworkMessageID(type), create = () => new T(), handler = handler };
            clientHandlers.Add(entry);
            return entry.id;
        }

        /// <summary>
        /// The server passes messages of this kind on to the other clients; the host's own client
        /// is not one of them, so on the loopback the message stops at the server.
        /// </summary>
        public void RegisterServerBroadcastOthers<T>(NetMessageType type) where T : BaseNetMessage, new()
        {
            if (!serverHandlers.ContainsKey(type)) serverHandlers[type] = message => { };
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
            if (!network.IsConnected() || !network.IsHost() || !serverHandlers.TryGetValue(type, out var handler)) return;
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
        }

        public void ServerSendMessageToClient(NetworkConnection conn, NetMessageType type, BaseNetMessage message)
        {
            if (!network.IsConnected() || conn != network.Connection) return;
            var bytes = Bytes(message);
            foreach (var entry in clientHandlers.FindAll(h => h.id.type == type))
            {
                var received = entry.create();
                received.Deserialize(new NetworkReader(bytes));
                entry.handler(received);
            }
        }

        private static byte[] Bytes(BaseNetMessage message)
        {
            var writer = new NetworkWriter();
            message.Serialize(writer);
            return writer.ToArray();
        }
    }
}
