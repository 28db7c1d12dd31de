using System;
using System.Collections.Generic;

namespace TellaDor.ZMS
{
    /// <summary>
    /// The event bus. A message goes to the subscribers of its own type, in the order they
    /// subscribed.
    /// </summary>
    public class EventHUB : IEventHUB
    {
        private readonly Dictionary<Type, List<Action<object>>> handlers = new Dictionary<Type, List<Action<object>>>();
        private readonly Dictionary<object, Action<object>> bySubscription = new Dictionary<object, Action<object>>();

        public Subscription<T> Subscribe<T>(Action<T> handler)
        {
            var subscription = new Subscription<T>(handler);
            Action<object> call = message => handler((T)message);
            if (!handlers.TryGetValue(typeof(T), out var list)) handlers[typeof(T)] = list = new List<Action<object>>();
            list.Add(call);
            bySubscription[subscription] = call;
            return subscription;
        }

        public void UnSubscribe<T>(Subscription<T> subscription)
        {
            if (subscription != null && bySubscription.TryGetValue(subscription, out var call))
            {
                handlers[typeof(T)].Remove(call);
                bySubscription.Remove(subscription);
            }
        }

        public void Publish<T>(T message)
        {
            var type = message == null ? typeof(T) : message.GetType();
            if (handlers.TryGetValue(type, out var list))
                foreach (var call in list.ToArray()) call(message);
        }
    }
}
