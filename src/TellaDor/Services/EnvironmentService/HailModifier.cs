/*
 * Describes hail as a list of per-intensity presets, one Sets object per TIntensity value. Each
 * preset holds hail and wet-ground intensities and two particle layers, near and far, each with a
 * speed/scale vector and two opacities. It also holds particle burst and start-speed values,
 * Microsplat water properties, driving flags and a list of needed modifiers. The private
 * constructor tags the asset as HAIL and seeds the list only when it is null. This class offers no
 * lookup by intensity, so any reader picking a preset from SetsModifier has to match on
 * Sets.Intensity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class HailModifier : ModifierEnvironment
    {
        private HailModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.HAIL;

            // _sets has no initializer, so it is null on a new instance and gets seeded here.
            // Enum.GetValues returns the members sorted by value, and the list follows that order;
            // an enum with three members gives three Sets, one tagged with each.
            if(_sets == null)
            {
                EnvironmentParams.TIntensity[] intensities = (EnvironmentParams.TIntensity[])Enum.GetValues(typeof(EnvironmentParams.TIntensity));
                _sets = new List<Sets>();
                foreach (EnvironmentParams.TIntensity intensity in intensities)
                {
                    Sets hailSets = new Sets();
                    // Overwrites the MODERATE default that each Sets starts with, so each seeded
                    // entry is tagged with the value it was built for.
                    hailSets.Intensity = intensity;
                    _sets.Add(hailSets);
                }
            }
        }

        public override EnvironmentParams.TModifiers ModifierType { get => _modifierType; }
        /// <summary>
        /// The setter accepts any list, null included, and nothing re-seeds it afterwards, so a
        /// replaced list may miss intensities or repeat them.
        /// </summary>
        public List<Sets> SetsModifier { get => _sets; set => _sets = value; }


        [Serializable]
        public class Sets
        {
            /// <summary>
            /// Only Intensity and ModifiersNeeded can be set from code; every other value is
            /// read-only and comes from serialized data.
            /// </summary>
            public EnvironmentParams.TIntensity Intensity { get => _intensity; set => _intensity = value; }
            public float HailIntensity { get => _hailIntensity; }
            public float WetAssetIntensity { get => _wetAssetIntensity; }
            public bool WeatherParticles { get => _weatherParticles; }
            public bool ActivateFar { get => _activateFar; }
            public Vector4 SpeedXyScaleZwF { get => _speedXYScaleZWF; }
            public float Opacity0F { get => _opacity0F; }
            public float Opacity1F { get => _opacity1F; }
            public bool ActivateNear { get => _activateNear; }
            public Vector4 SpeedXyScaleZw { get => _speedXYScaleZW; }
            public float Opacity0 { get => _opacity0; }
            public float Opacity1 { get => _opacity1; }
            public float StaticRainIntensity { get => _staticRainIntensity; }
            public float RainRefractionIntensity { get => _rainRefractionIntensity; }
            public bool BadWeather { get => _badWeather; }
            public bool CautiousDriving { get => _cautiousDriving; }
            public bool WipersRequired { get => _wipersRequired; }
            public MicrosplatWaterModifier.MicrosplatWaterProperties MicrosplatWaterProperties { get => _microsplatWaterProperties; }
            public float StartSpeedParticles { get => _startSpeedParticles; }
            public List<ModifierEnvironment> ModifiersNeeded { get => _modifiersNeeded; set => _modifiersNeeded = value; }
            public Vector2 BurstParticles { get => _burstParticles; }

            [SerializeField]
            private EnvironmentParams.TIntensity _intensity = EnvironmentParams.TIntensity.MODERATE;
            [SerializeField]
            [Range(0, 1)]
            [Tooltip("Intensidad de lluvia de 0 a 1")]
            private float _hailIntensity;
            [SerializeField]
            [Range(0, 1)]
            [Tooltip("Intensidad de suelo mojado de 0 a 1")]
            private float _wetAssetIntensity;
            [SerializeField]
            [Tooltip("Define si hay o no particulas en el clima")]
            private bool _weatherParticles;
            [SerializeField]
            private bool _activateFar;
            [SerializeField]
            private Vector4 _speedXYScaleZWF;
            [SerializeField]
            private float _opacity0F;
            [SerializeField]
            private float _opacity1F;
            /// <summary>
            /// The near layer starts enabled while the far layer, the fields ending in F, starts
            /// disabled, since bools default to false.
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
            /// The inspector keeps this in -1..1, so unlike the 0..1 sliders it may be negative.
            /// </summary>
            [SerializeField]
            [Range(-1, 1)]
            private float _startSpeedParticles;
            [Tooltip("Define si en esta configuracion deben activarse las infracciones de conduccion imprudente")]
            [SerializeField]
            private bool _cautiousDriving;
            [Tooltip("Define si esta configuracion se considera meteorologia adversa")]
            [SerializeField]
            private bool _badWeather;
            [SerializeField]
            [Tooltip("Define si en esta configuracion el usuario debe activar los limpiarparabrisas")]
            private bool _wipersRequired;
            [SerializeField]
            protected List<ModifierEnvironment> _modifiersNeeded = new List<ModifierEnvironment>();
        }

        [SerializeField]
        private List<Sets> _sets;
    }
}
