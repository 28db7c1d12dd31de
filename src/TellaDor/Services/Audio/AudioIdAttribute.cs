using System;
using UnityEngine;

namespace TellaDor.Services.Audio
{
    /// <summary>
    /// Marks an AudioID field with the constants class its value is chosen from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AudioIdAttribute : PropertyAttribute
    {
        public Type Type { get; }

        public AudioIdAttribute(Type type)
        {
            Type = type;
        }
    }
}
