/*
 * Holds the serialized settings for the aquaplaning modifier: a wet-asset intensity limited to 0–1
 * in the inspector, Microsplat water properties, and a list of other modifiers it needs. While an
 * instance is in the applied list, the rain and hail managers skip their own wet-surface and water
 * settings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class AquaplaningModifier : ModifierEnvironment
    {
        [SerializeField] [Range(0, 1)] [Tooltip("Intensidad de suelo mojado de 0 a 1")] private float _wetAssetIntensity;
        [SerializeField] private MicrosplatWaterModifier.MicrosplatWaterProperties _microsplatWaterProperties;

        /// <summary>
        /// Has a public setter as well, so the list can be replaced at runtime rather than only
        /// filled from serialized data.
        /// </summary>
        [SerializeField] protected List<ModifierEnvironment> _modifiersNeeded = new List<ModifierEnvironment>();

        public AquaplaningModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.AQUAPLANING;
        }

        public override EnvironmentParams.TModifiers ModifierType
        {
            get { return _modifierType; }
        }

        public float WetAssetIntensity => _wetAssetIntensity;

        public MicrosplatWaterModifier.MicrosplatWaterProperties MicrosplatWaterProperties => _microsplatWaterProperties;

        public List<ModifierEnvironment> ModifiersNeeded
        {
            get => _modifiersNeeded;
            set => _modifiersNeeded = value;
        }
    }
}
