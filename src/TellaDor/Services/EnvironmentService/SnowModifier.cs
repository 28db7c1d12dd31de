/*
 * Snow modifier built as a list of per-intensity presets. The private constructor tags the asset
 * SNOW and, if the list is null, adds one Sets per TIntensity value in Enum.GetValues order, with
 * its Intensity set. Each Sets gathers snow, winter-terrain, cone and glass intensities and a
 * covering group: amount, density, color, specular and gloss. It also holds near and far particle
 * layers with speed/scale vectors and two opacities each, static-rain and refraction values, burst
 * and start speed, Microsplat snow and particulate blocks, driving flags and a list of needed
 * modifiers. Only Intensity and ModifiersNeeded are writable from code.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TellaDor.Services.EnvironmentService
{
    public partial class SnowModifier : ModifierEnvironment
    {
        private SnowModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.SNOW;
            // With no field initializer, _sets is null on a new instance, so seeding runs here. An
            // enum with three members yields three Sets, each starting at MODERATE and then
            // retagged.
            if (_sets == null)
            {
                EnvironmentParams.TIntensity[] intensities = (EnvironmentParams.TIntensity[])Enum.GetValues(typeof(EnvironmentParams.TIntensity));
                _sets = new List<Sets>();
                foreach (EnvironmentParams.TIntensity intensity in intensities)
                {
                    Sets snowSets = new Sets();
                    // Without this line every seeded Sets would keep the MODERATE default, and the
                    // presets could not be told apart by intensity.
                    snowSets.Intensity = intensity;
                    _sets.Add(snowSets);
                }
            }
        }

        /// <summary>
        /// Assigning a list here bypasses seeding, so the new list may miss intensities, hold
        /// repeats or be null.
        /// </summary>
        public List<Sets> SetsModifier { get => _sets; set => _sets = value; }
        public override EnvironmentParams.TModifiers ModifierType => _modifierType;

        [Serializable]
        public partial class Sets
        {
            #region Variable properties
            public float StartSpeedParticles => _startSpeedParticles;
            public List<ModifierEnvironment> ModifiersNeeded { get => _modifiersNeeded; set => _modifiersNeeded = value; }
            public EnvironmentParams.TIntensity Intensity { get => _intensity; set => _intensity = value; }
            public MicrosplatSnowModifier.MicrosplatSnowProperties MicrosplatSnowProperties => _microsplatSnowProperties;
            public MicrosplatParticulateModifier.MicrosplatParticulateProperties MicrosplatParticulateProperties => _microsplatParticulateProperties;
            public float SnowIntensity => _snowIntensity;
            public float SnowConeIntensity => _snowConeIntensity;
            public float SnowGlassIntensity => _snowGlassIntensity;
            public float Covering => _covering;
            public float CoveringDensity => _coveringDensity;
            public Color CoveringColor => _coveringColor;
            public float SpecularCoveringIntensity => _specularCoveringIntensity;
            public float GlossCoveringIntensity => _glossCoveringIntensity;
            public bool ActivateFar => _activateFar;
            public Vector4 SpeedXyScaleZwF => _speedXYScaleZWF;
            public float Opacity0F => _opacity0F;
            public float Opacity1F => _opacity1F;
            public bool ActivateNear => _activateNear;
            public Vector4 SpeedXyScaleZw => _speedXYScaleZW;
            public float Opacity0 => _opacity0;
            public float Opacity1 => _opacity1;
            public float StaticRainIntensity => _staticRainIntensity;
            public float RainRefractionIntensity => _rainRefractionIntensity;
            public bool BadWeather => _badWeather;
            public bool CautiousDriving => _cautiousDriving;
            public bool WipersRequired => _wipersRequired;
            public Vector2 BurstParticles => _burstParticles;
            public float WinterIntensity => _winterIntensity;

            [SerializeField]
            private EnvironmentParams.TIntensity _intensity = EnvironmentParams.TIntensity.MODERATE;
            [SerializeField]
            private MicrosplatSnowModifier.MicrosplatSnowProperties _microsplatSnowProperties;
            [SerializeField]
            private MicrosplatParticulateModifier.MicrosplatParticulateProperties _microsplatParticulateProperties;
            /// <summary>
            /// The Range-limited floats in this class stay within 0..1, except _startSpeedParticles
            /// at -1..1. The four opacity fields have no range limit.
            /// </summary>
            [SerializeField]
            [Range(0, 1)]
            [Tooltip("Intensidad de suelo mojado de 0 a 1")]
            private float _snowIntensity;
            [SerializeField]
            [Tooltip("Intensidad del terreno nevado de 0 a 1")]
            [Range(0, 1)]
            private float _winterIntensity;
            [SerializeField]
            [Range(0, 1)]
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
            [SerializeField]
            [Range(0, 1)]
            private float _snowConeIntensity;
            [SerializeField]
            [Range(0, 1)]
            private float _snowGlassIntensity;
            [SerializeField]
            private bool _activateFar;
            [SerializeField]
            private Vector4 _speedXYScaleZWF;
            [SerializeField]
            private float _opacity0F;
            [SerializeField]
            private float _opacity1F;
            /// <summary>
            /// The near layer starts enabled and the far layer disabled, because this is the only
            /// bool with a true initializer.
            /// </summary>
            [SerializeField]
            private bool _activateNear = true;
            [SerializeField]
            private Vector4 _speedXYScaleZW;
            [SerializeField]
            private float _opacity0;
            [SerializeField]
            private float _opacity1;
            [SerializeField]
            [Range(0, 1)]
            private float _staticRainIntensity;
            [SerializeField]
            [Range(0, 1)]
            private float _rainRefractionIntensity;
            [SerializeField]
            private Vector2 _burstParticles;
            [SerializeField]
            [Range(-1, 1)]
            private float _startSpeedParticles;
            /// <summary>
            /// These three flags default to false, so a new preset is not adverse weather and
            /// requires neither wipers nor cautious-driving checks until they are set in the
            /// inspector.
            /// </summary>
            [SerializeField]
            [Tooltip("Define si en esta configuracion deben activarse las infracciones de conduccion imprudente")]
            private bool _cautiousDriving;
            [SerializeField]
            [Tooltip("Define si esta configuracion se considera meteorologia adversa")]
            private bool _badWeather;
            [SerializeField]
            [Tooltip("Define si en esta configuracion el usuario debe activar los limpiarparabrisas")]
            private bool _wipersRequired;
            /// <summary>
            /// A new Sets starts with an empty list, never null, and the setter may replace it.
            /// </summary>
            [SerializeField]
            protected List<ModifierEnvironment> _modifiersNeeded = new List<ModifierEnvironment>();
            #endregion
        }

        /// <summary>
        /// Serialized list of presets; it stays null until the constructor seeds it.
        /// </summary>
        [SerializeField]
        private List<Sets> _sets;
    }
}
