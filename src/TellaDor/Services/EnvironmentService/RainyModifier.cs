/*
 * Rain modifier that keeps two glass refraction values for the whole asset, plus a list of
 * per-intensity Sets. Each Sets holds water level, wetness, flow-bump and rain multipliers,
 * wet-ground and static-rain intensities, refraction, particle burst and start speed, and
 * Microsplat water properties. The private constructor tags the asset RAINY and, when the list is
 * null, seeds one Sets per TIntensity value in Enum.GetValues order. Nothing here looks a preset
 * up by intensity, so readers must match on Sets.Intensity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class RainyModifier : ModifierEnvironment
    {

        private RainyModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.RAINY;
            // The field has no initializer, so this branch runs for a new instance. Three
            // intensity members give three Sets, each retagged from its MODERATE default.
            if (_sets == null)
            {
                EnvironmentParams.TIntensity[] intensities = (EnvironmentParams.TIntensity[])Enum.GetValues(typeof(EnvironmentParams.TIntensity));
                _sets = new List<Sets>();
                foreach (EnvironmentParams.TIntensity intensity in intensities)
                {
                    Sets rainySets = new Sets();
                    rainySets.Intensity = intensity;
                    _sets.Add(rainySets);
                }
            }
        }

        public override EnvironmentParams.TModifiers ModifierType => _modifierType;
        /// <summary>
        /// These two glass values belong to the asset, not to an intensity, so every preset shares
        /// them.
        /// </summary>
        public float RainGlassIor => _rainGlassIOR;
        public float StaticRainGlassIor => _staticRainGlassIOR;
        public List<Sets> SetsModifier { get => _sets; set => _sets = value; }


        [Serializable]
        public class Sets
        {
            public float WaterLevel => _waterLevel;
            public float WetnessAmount => _wetnessAmount;
            public float FlowBumpStrength => _flowBumpStrength;
            public float RainIntensity => _rainIntensity;
            public float WetAssetIntensity => _wetAssetIntensity;
            public bool WeatherParticles => _weatherParticles;
            public float StaticRainIntensity => _staticRainIntensity;
            public float RainRefractionIntensity => _rainRefractionIntensity;
            public MicrosplatWaterModifier.MicrosplatWaterProperties MicrosplatWaterProperties => _microsplatWaterProperties;
            public EnvironmentParams.TIntensity Intensity { get => _intensity; set => _intensity = value; }
            public Vector2 BurstParticles => _burstParticles;
            public float StartSpeedParticles => _startSpeedParticles;


            [SerializeField]
            private EnvironmentParams.TIntensity _intensity = EnvironmentParams.TIntensity.MODERATE;

            /// <summary>
            /// New Sets start with all four multipliers at 1. Only water level may go up to 1.25 in
            /// the inspector; the others stop at 1.
            /// </summary>
            [SerializeField]
            [Range(0f, 1.25f)]
            [Tooltip("You can control global water level (multiplied by material value)")]
            public float _waterLevel = 1;

            [Range(0, 1)]
            [SerializeField]
            [Tooltip("You can control global wetness (multiplied by material value)")]
            public float _wetnessAmount = 1.0f;

            [Range(0, 1)]
            [SerializeField]
            [Tooltip("Multiplier of water flow ripple normalmap")]
            public float _flowBumpStrength = 1.0f;

            [SerializeField]
            [Range(0, 1)]
            [Tooltip("You can control global rain intensity")]
            public float _rainIntensity = 1.0f;
            [SerializeField]
            [Range(0, 1)]
            [Tooltip("Intensidad de suelo mojado de 0 a 1")]
            private float _wetAssetIntensity;
            [SerializeField]
            [Tooltip("Define si hay o no particulas en el clima")]
            private bool _weatherParticles;
            [SerializeField]
            private MicrosplatWaterModifier.MicrosplatWaterProperties _microsplatWaterProperties;
            [SerializeField]
            [Range(0, 1)]
            private float _staticRainIntensity;
            [Range(0, 1)]
            [SerializeField]
            private float _rainRefractionIntensity;
            [SerializeField]
            private Vector2 _burstParticles;
            /// <summary>
            /// The inspector holds this to -1..1, so it may be negative.
            /// </summary>
            [SerializeField]
            [Range(-1, 1)]
            private float _startSpeedParticles;
        }


        [SerializeField]
        private List<Sets> _sets;
        [SerializeField]
        private float _rainGlassIOR;
        [SerializeField]
        private float _staticRainGlassIOR;
    }
}
