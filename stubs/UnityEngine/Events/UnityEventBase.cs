// Stand-in for UnityEngine.Events.UnityEventBase: the runtime listener list shared by the UnityEvent types (engine stand-in, not the engine's code).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> listeners = new List<Delegate>();

        private List<Delegate> Listeners => listeners ??= new List<Delegate>();

        internal void Add(Delegate d) { if (d != null) Listeners.Add(d); }
        internal void Remove(Delegate d) { int i = Listeners.LastIndexOf(d); if (i >= 0) Listeners.RemoveAt(i); }

        /// <summary>The listeners as they are when the event is raised; listeners added or removed while it runs take effect next time.</summary>
        internal Delegate[] Snapshot() => Listeners.ToArray();

        public void RemoveAllListeners() => Listeners.Clear();
        public int GetPersistentEventCount() => 0;
        public string GetPersistentMethodName(int index) => null;
        public Object GetPersistentTarget(int index) => null;
        public void SetPersistentListenerState(int index, UnityEventCallState state) { }

        /// <summary>Count of runtime listeners (stand-in query).</summary>
        internal int ListenerCount => Listeners.Count;
    }

    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }
}
