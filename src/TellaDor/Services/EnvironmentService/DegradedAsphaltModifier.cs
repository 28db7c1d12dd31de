/*
 * Describes a degraded-asphalt ground condition as a ModifierEnvironment: an overall intensity, a
 * group of covering values and a list of other modifiers it depends on. Code can only read these
 * values, except ModifiersNeeded. The rest come from serialized inspector data, and every slider
 * is held to 0..1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public partial class DegradedAsphaltModifier : ModifierEnvironment
    {
        /// <summary>
        /// Fixes the modifier type at construction, so ModifierType reports DEGRADED_ASPHALT for
        /// new instances.
        /// </summary>
        public DegradedAsphaltModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.DEGRADED_ASPHALT;
        }

        public override EnvironmentParams.TModifiers ModifierType { get => _modifierType; }
        public float DegradedAsphaltIntensity { get => _degradedAsphaltIntensity; }
        public float Covering { get => _covering; }
        public float CoveringDensity { get => _coveringDensity; }
        public Color CoveringColor { get => _coveringColor; }
        public float SpecularCoveringIntensity { get => _specularCoveringIntensity; }
        public float GlossCoveringIntensity { get => _glossCoveringIntensity; }
        public List<ModifierEnvironment> ModifiersNeeded { get => _modifiersNeeded; set => _modifiersNeeded = value; }

        [Range(0, 1)]
        [SerializeField]
        [Tooltip("Intensidad de suelo AsphaltEnvironment de 0 a 1")]
        private float _degradedAsphaltIntensity;

        [Range(0, 1)]
        [SerializeField]
        private float _covering;
        [Range(0, 1)]
        [SerializeField]
        private float _coveringDensity;
        [SerializeField]
        [Range(0, 1)]
        private float _specularCoveringIntensity;
        [SerializeField]
        [Range(0, 1)]
        private float _glossCoveringIntensity;
        /// <summary>
        /// New instances start with an empty list, never null; the setter can replace it with any
        /// list.
        /// </summary>
        [SerializeField]
        protected List<ModifierEnvironment> _modifiersNeeded = new List<ModifierEnvironment>();
    }
}
