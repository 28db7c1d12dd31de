using System;

namespace TellaDor.ZMS
{
    /// <summary>
    /// The event bus: subscribers of a message type hear every message of that type published.
    /// </summary>
    public interface IEventHUB
    {
        Subscription<T> Subscribe<T>(Action<T> handler);
        void UnSubscribe<T>(Subscription<T> subscription);
        void Publish<T>(T message);
    }
}
