/*
 * Sunny weather modifier with no settings of its own beyond the base modifier type and preset id.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [Serializable]
    public class SunnyModifier : ModifierEnvironment
    {
        /// <summary>
        /// Tags new instances as SUNNY.
        /// </summary>
        private SunnyModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.SUNNY;
        }
        public override EnvironmentParams.TModifiers ModifierType => _modifierType;
    }
}
