// Stand-in for Zenject's SignalBus: synchronous signals by type, declared or not (own code, not Zenject's).
using System;
using System.Collections.Generic;

namespace Zenject
{
    /// <summary>
    /// Subscriptions and fires of a signal type go to the nearest bus up the container tree that declared it, or else to the
    /// topmost bus, so every context sees the same subscribers. Handlers run synchronously in subscription order.
    /// </summary>
    public class SignalBus
    {
        private readonly SignalBus parent;
        private readonly HashSet<Type> declared = new HashSet<Type>();
        private readonly Dictionary<Type, List<(object Key, Action<object> Handler)>> subscriptions = new Dictionary<Type, List<(object, Action<object>)>>();

        public SignalBus([Inject(Source = InjectSources.Parent, Optional = true)] SignalBus parentBus)
        {
            parent = parentBus;
        }

        public void Fire<TSignal>(TSignal signal) => Fire(typeof(TSignal), signal);

        private void Fire(Type type, object signal)
        {
            var owner = Owner(type);
            if (!owner.subscriptions.TryGetValue(type, out var list)) return;
            foreach (var (_, handler) in list.ToArray()) handler(signal);
        }

        public void Subscribe<TSignal>(Action<TSignal> callback) => Add(typeof(TSignal), callback, s => callback((TSignal)s));
        public void TryUnsubscribe<TSignal>(Action<TSignal> callback) => Remove(typeof(TSignal), callback, false);

        private void Add(Type type, object key, Action<object> handler)
        {
            var owner = Owner(type);
            if (!owner.subscriptions.TryGetValue(type, out var list)) owner.subscriptions[type] = list = new List<(object, Action<object>)>();
            list.Add((key, handler));
        }

        private void Remove(Type type, object key, bool mustExist)
        {
            var owner = Owner(type);
            int index = owner.subscriptions.TryGetValue(type, out var list) ? list.FindIndex(s => Equals(s.Key, key)) : -1;
            if (index >= 0) list.RemoveAt(index);
            else if (mustExist) throw new ZenjectException($"Unsubscribe of signal '{type.Name}' found no matching subscription.");
        }

        private SignalBus Owner(Type type)
        {
            for (var bus = this; bus != null; bus = bus.parent) if (bus.declared.Contains(type)) return bus;
            var top = this;
            while (top.parent != null) top = top.parent;
            return top;
        }
    }

    public static class SignalBusInstaller
    {
        public static void Install(DiContainer container) => container.Bind<SignalBus>().AsSingle();
    }
}
