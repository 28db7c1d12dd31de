// Stand-in for the UnityEngine.Events.UnityAction delegates (engine stand-in, not the engine's code).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
