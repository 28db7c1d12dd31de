/*
 * Ice-on-ground modifier holding a 0..1 intensity plus Microsplat snow and particulate property
 * blocks, all read-only to code.
 */
using UnityEngine;
using static MicrosplatSnowModifier;

namespace TellaDor.Services.EnvironmentService
{
    public class IcyModifier : ModifierEnvironment
    {
        /// <summary>
        /// Tags new instances as ICY.
        /// </summary>
        public IcyModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.ICY;
        }

        public override EnvironmentParams.TModifiers ModifierType { get => _modifierType; }
        public float IcyIntensity { get => _icyIntensity; }
        public MicrosplatSnowProperties MicrosplatSnowProperties { get => _microsplatSnowProperties; }
        public MicrosplatParticulateModifier.MicrosplatParticulateProperties MicrosplatParticulateProperties { get => _microsplatParticulateProperties; }

        [Range(0, 1)]
        [Tooltip("Intensidad de suelo mojado de 0 a 1")]
        [SerializeField]
        private float _icyIntensity;
        [SerializeField]
        private MicrosplatSnowProperties _microsplatSnowProperties;
        [SerializeField]
        private MicrosplatParticulateModifier.MicrosplatParticulateProperties _microsplatParticulateProperties;
    }
}
