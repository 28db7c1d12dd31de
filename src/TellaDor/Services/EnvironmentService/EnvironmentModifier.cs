/*
 * Pairs a reference to a ModifierEnvironment asset with an integer default degree value, as a
 * plain serializable class embedded in other serialized data rather than stored as an asset of its
 * own.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [System.Serializable]
    public class EnvironmentModifier
    {
        [SerializeField]
        private ModifierEnvironment _modifierEnvironment;
        [SerializeField]
        private int _defaultDegrees;

        public ModifierEnvironment ModifierEnvironment
        {
            get => _modifierEnvironment;
            set => _modifierEnvironment = value;
        }

        public int DefaultDegrees
        {
            get => _defaultDegrees;
            set => _defaultDegrees = value;
        }
    }
}
