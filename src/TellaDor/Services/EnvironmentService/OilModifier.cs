/*
 * Oil-on-road modifier with a 0..1 oil intensity, covering amount, density, color, specular and
 * gloss values, and a list of modifiers it depends on. Every value except that list is read-only
 * to code.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public partial class OilModifier : ModifierEnvironment
    {
        /// <summary>
        /// Private, so code elsewhere cannot call new on it; it tags the instance as OIL.
        /// </summary>
        private OilModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.OIL;
        }

        public override EnvironmentParams.TModifiers ModifierType => _modifierType;
        public float OilIntensity => _oilIntensity;
        public float Covering => _covering;
        public float CoveringDensity => _coveringDensity;
        public Color CoveringColor => _coveringColor;
        public float SpecularCoveringIntensity => _specularCoveringIntensity;
        public float GlossCoveringIntensity => _glossCoveringIntensity;
        public List<ModifierEnvironment> ModifiersNeeded { get => _modifiersNeeded; set => _modifiersNeeded = value; }

        [Range(0, 1)]
        [Tooltip("Intensidad de suelo oil de 0 a 1")]
        [SerializeField]
        private float _oilIntensity;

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
        /// New instances get an empty, non-null list, and the setter may replace it.
        /// </summary>
        [SerializeField]
        protected List<ModifierEnvironment> _modifiersNeeded = new List<ModifierEnvironment>();
    }
}
