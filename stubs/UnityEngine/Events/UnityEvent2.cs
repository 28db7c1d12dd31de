// Stand-in for UnityEngine.Events.UnityEvent<T0, T1>: working AddListener, RemoveListener and Invoke (persistent calls first) (engine stand-in, not the engine's code).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent(new object[] { arg0, arg1 });
            foreach (UnityAction<T0, T1> call in Snapshot()) call(arg0, arg1);
        }
    }
}
