/*
 * Contract for the simulators' message traffic. Servers register handlers by message type and
 * remove them by type. Clients register typed handlers and get back an id that removes them later.
 * T must have a public parameterless constructor, so the service can create an instance of it.
 * Errors go from client to server, and onNetError reports them.
 */
using System;
using TellaDor.Services.Network.Messages;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    /// <summary>
    /// Sends the simulators' messages and calls the handlers registered for each kind.
    /// </summary>
    public interface INetworkMessageService
    {
        void RegisterServerMessageHandler(NetMessageType type, NetworkMessageDelegate handler);
        NetworkMessageID RegisterClientMessageHandler<T>(NetMessageType type, Action<BaseNetMessage> handler) where T : BaseNetMessage, new();
        void RegisterServerBroadcastOthers<T>(NetMessageType type) where T : BaseNetMessage, new();
        void UnRegisterClientMessageHandler(NetworkMessageID id);
        void ClientSendErrorMessage(NetError error);
        /// <summary>The server heard a client's error.</summary>
        event Action<NetError> onNetError;
        void ClientSendMessageToServer(NetMessageType type, BaseNetMessage message);
        void ClientSendMessageToServer(NetMessageType type);
        void UnRegisterServerMessageHandler(NetMessageType type);
        void ServerSendMessageToClient(NetworkConnection conn, NetMessageType type, BaseNetMessage message);
    }
}
