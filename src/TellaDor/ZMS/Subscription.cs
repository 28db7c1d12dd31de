using System;

namespace TellaDor.ZMS
{
    /// <summary>
    /// A handler subscribed to one message type of the event bus; it is the token to unsubscribe.
    /// </summary>
    public class Subscription<T>
    {
        public Action<T> Handler { get; private set; }

        public Subscription(Action<T> handler)
        {
            Handler = handler;
        }
    }
}
