namespace TellaDor.ZMS
{
    /// <summary>
    /// A subscription the event bus can deliver to without knowing its message type.
    /// </summary>
    public interface ISubscription
    {
        bool Accepts(object message);
        void Deliver(object message);
    }
}
