using System;
using System.Collections.Generic;
using System.Linq;

namespace TellaDor.ZMS
{
    /// <summary>
    /// The event bus. A message goes to every subscription whose type it is, by its run-time type,
    /// so a message published as its base type still reaches the subscribers of its own type.
    /// </summary>
    public class EventHUB : IEventHUB
    {
        private readonly List<ISubscription> subscriptions = new List<ISubscription>();

        public void Publish<T>(T message)
        {
            if (message == null) return;
            foreach (var subscription in subscriptions.Where(s => s.Accepts(message)).ToList()) subscription.Deliver(message);
        }

        public Subscription<T> Subscribe<T>(Action<T> callback)
        {
            var subscription = new Subscription<T>(callback);
            subscriptions.Add(subscription);
            return subscription;
        }

        public void UnSubscribe<T>(Subscription<T> subscription) => subscriptions.Remove(subscription);
    }
}
