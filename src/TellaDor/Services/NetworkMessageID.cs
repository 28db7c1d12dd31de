namespace TellaDor.Services
{
    /// <summary>
    /// The registration of one client message handler, given back to unregister it.
    /// </summary>
    public class NetworkMessageID
    {
        public readonly NetMessageType type;

        public NetworkMessageID(NetMessageType type)
        {
            this.type = type;
        }
    }
}
