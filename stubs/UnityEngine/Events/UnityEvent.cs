// Stand-in for UnityEngine.Events.UnityEvent: working AddListener, RemoveListener and Invoke (persistent calls first) (engine stand-in, not the engine's code).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke()
        {
            InvokePersistent(System.Array.Empty<object>());
            foreach (UnityAction call in Snapshot()) call();
        }
    }
}
