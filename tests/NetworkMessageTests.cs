// Wire messages carried by the message service's host loopback, for the tests of the stations' messages.
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine.Networking;

public class NetworkMessageTests
{
    /// <summary>Sends the message from the host's server to its own client and returns what the client read.</summary>
    internal static T Loopback<T>(Simulation sim, NetMessageType type, BaseNetMessage message) where T : BaseNetMessage, new()
    {
        var network = sim.Resolve<INetworkService>();
        network.Connection ??= new NetworkConnection();
        var messages = sim.Resolve<INetworkMessageService>();
        T received = null;
        var id = messages.RegisterClientMessageHandler<T>(type, m => received = (T)m);
        messages.ServerSendMessageToClient(network.Connection, type, message);
        messages.UnRegisterClientMessageHandler(id);
        return received;
    }
}
