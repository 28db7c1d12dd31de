// Stand-in for the editor's UnityEditor.Events.UnityEventTools: adds persistent calls to an event, as wiring a prefab's event in the inspector does (engine stand-in, not the engine's code). The call's delegate must be a public method of an engine object.
using System;
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) => Add(unityEvent, call, UnityEventBase.CallMode.Void, 0);

        private static void Add(UnityEventBase unityEvent, Delegate call, UnityEventBase.CallMode mode, int argument)
        {
            if (!(call.Target is UnityEngine.Object target)) throw new ArgumentException("Could not register callback " + call.Method.Name + ": its target is not an engine object.");
            unityEvent.AddPersistent(target, call.Method.Name, mode, argument);
        }
    }
}
