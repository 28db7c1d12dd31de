// Stand-in for UnityEngine.Events.UnityEventBase: the runtime listener list shared by the UnityEvent types, and the persistent calls saved with the event (a target object and its public method's name, with no argument, the event's own or a fixed int), which Instantiate copies with the target pointed at the copy's own object (engine stand-in, not the engine's code).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> listeners = new List<Delegate>();
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal enum CallMode { Void, EventDefined, Int }

        [Serializable]
        internal class PersistentCall
        {
            public Object target;
            public string methodName;
            public CallMode mode;
            public int intArgument;
        }

        private List<Delegate> Listeners => listeners ??= new List<Delegate>();
        private List<PersistentCall> PersistentCalls => m_PersistentCalls ??= new List<PersistentCall>();

        internal void Add(Delegate d) { if (d != null) Listeners.Add(d); }
        internal void Remove(Delegate d) { int i = Listeners.LastIndexOf(d); if (i >= 0) Listeners.RemoveAt(i); }

        /// <summary>The listeners as they are when the event is raised; listeners added or removed while it runs take effect next time.</summary>
        internal Delegate[] Snapshot() => Listeners.ToArray();

        internal void AddPersistent(Object target, string methodName, CallMode mode, int intArgument) =>
            PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, mode = mode, intArgument = intArgument });

        /// <summary>Calls the persistent calls whose target is alive, before the runtime listeners, as the engine does.</summary>
        internal void InvokePersistent(object[] eventArgs)
        {
            foreach (var call in PersistentCalls.ToArray())
            {
                if (!call.target) continue;
                var args = call.mode == CallMode.Void ? Array.Empty<object>() : call.mode == CallMode.Int ? new object[] { call.intArgument } : eventArgs;
                var method = call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public, null, Array.ConvertAll(args, a => a?.GetType() ?? typeof(object)), null)
                    ?? call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public);
                try { method.Invoke(call.target, args); }
                catch (TargetInvocationException e) { throw e.InnerException; }
            }
        }

        public void RemoveAllListeners() => Listeners.Clear();
    }
}
