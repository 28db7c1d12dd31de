using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Base of the settings that change with the country the simulator is localised for.
    /// </summary>
    public abstract class LocalizationSetting : ScriptableObject
    {
        /// <summary>
        /// This setting when it is of type T, otherwise null.
        /// </summary>
        public T GetSetting<T>() where T : ScriptableObject
        {
            return this as T;
        }
    }
}
