using System;

namespace TellaDor.ZMS
{
    /// <summary>
    /// The event bus: a published message reaches the subscribers of its type.
    /// </summary>
    public interface IEventHUB
    {
        void Publish<T>(T message);
        Subscription<T> Subscribe<T>(Action<T> callback);
        void UnSubscribe<T>(Subscription<T> subscription);
    }
}
