// Stand-in for UnityEngine.Events.UnityEvent<T0, T1, T2>: working AddListener, RemoveListener and Invoke (persistent calls first) (engine stand-in, not the engine's code).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            InvokePersistent(new object[] { arg0, arg1, arg2 });
            foreach (UnityAction<T0, T1, T2> call in Snapshot()) call(arg0, arg1, arg2);
        }
    }
}
