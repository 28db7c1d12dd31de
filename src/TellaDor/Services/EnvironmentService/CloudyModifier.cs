/*
 * Tags a serializable modifier with the CLOUDY type; the type carries no other settings or
 * behaviour of its own.
 */
using System;
using Sirenix.Serialization;

namespace TellaDor.Services.EnvironmentService
{
    [Serializable]
    public class CloudyModifier : ModifierEnvironment
    {
        private CloudyModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.CLOUDY;
        }

        public override EnvironmentParams.TModifiers ModifierType { get => _modifierType; }
    }
}
