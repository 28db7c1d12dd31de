// Stand-in for UnityEngine.ScriptableObject (engine stand-in, not the engine's code).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Creates instances even through non-public constructors, gives them an empty name, then sends
    /// Awake before OnEnable.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            so.SendAwakeAndEnable();
            return so;
        }

        internal void SendAwakeAndEnable()
        {
            Messages.Send(this, "Awake");
            Messages.Send(this, "OnEnable");
        }
    }
}
