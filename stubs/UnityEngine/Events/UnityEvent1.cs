// Stand-in for UnityEngine.Events.UnityEvent<T0>: working AddListener, RemoveListener and Invoke (persistent calls first) (engine stand-in, not the engine's code).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in Snapshot()) call(arg0);
        }
    }
}
