using System;

namespace TellaDor.ZMS
{
    /// <summary>
    /// A subscription to the messages of type T on the event bus.
    /// </summary>
    public class Subscription<T> : ISubscription
    {
        private readonly Action<T> callback;

        public Subscription(Action<T> callback)
        {
            this.callback = callback;
        }

        public bool Accepts(object message) => message is T;

        public void Deliver(object message) => callback((T)message);
    }
}
