/*
 * Describes an icy-adherence ground condition as a ModifierEnvironment, laid out like the
 * degraded-asphalt and oil modifiers. It holds an intensity, covering amount, density, color,
 * specular and gloss values, and a list of modifiers it depends on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public partial class IcyAdherentModifier : ModifierEnvironment
    {
        /// <summary>
        /// Sets the type at construction, so ModifierType reports ICY_ADHERENCE for new instances.
        /// </summary>
        public IcyAdherentModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.ICY_ADHERENCE;
        }

        public override EnvironmentParams.TModifiers ModifierType { get => _modifierType; }
        public float IcyAdherenceIntensity { get => _icyAdherenceIntensity; }
        public float Covering { get => _covering; }
        public float CoveringDensity { get => _coveringDensity; }
        public Color CoveringColor { get => _coveringColor; }
        public float SpecularCoveringIntensity { get => _specularCoveringIntensity; }
        public float GlossCoveringIntensity { get => _glossCoveringIntensity; }
        public List<ModifierEnvironment> ModifiersNeeded { get => _modifiersNeeded; set => _modifiersNeeded = value; }

        /// <summary>
        /// All five float sliders declared here are limited to 0..1 in the inspector, and code can
        /// only read them.
        /// </summary>
        [Range(0, 1)]
        [Tooltip("Intensidad de suelo IcyAdherenceEnvironment de 0 a 1")]
        [SerializeField]
        private float _icyAdherenceIntensity;
        [Range(0, 1)]
        [SerializeField]
        private float _covering;
        [SerializeField]
        [Range(0, 1)]
        private float _coveringDensity;
        [SerializeField]
        [Range(0, 1)]
        private float _specularCoveringIntensity;
        [SerializeField]
        [Range(0, 1)]
        private float _glossCoveringIntensity;
        /// <summary>
        /// New instances start with an empty list. Through ModifiersNeeded's setter, this is the
        /// only member declared in this class that code can write.
        /// </summary>
        [SerializeField]
        protected List<ModifierEnvironment> _modifiersNeeded = new List<ModifierEnvironment>();
    }
}
