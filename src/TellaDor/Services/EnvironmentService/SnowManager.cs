/*
 * Sets snow shader globals and Microsplat snow and particulate settings from the snow preset's set
 * for the requested intensity. Revert zeroes the globals and restores only the Microsplat snow
 * height; particulate values keep whatever was last applied. SetModifier writes a subset of the
 * globals from any given snow preset and intensity. It then returns that set's list of needed
 * modifiers for the caller to handle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class SnowManager : ModifiersManager
    {
        private MicrosplatSnowModifier _microsplatSnowModifier;
        private MicrosplatParticulateModifier _microsplatParticulateModifier;
        private SnowModifier _modifierEnvironmentDefault;

        const float zerof = 0;

        public SnowManager()
        {
            _modifierManagerType = EnvironmentParams.TModifiers.SNOW;
            _microsplatSnowModifier = new MicrosplatSnowModifier();
            _microsplatParticulateModifier = new MicrosplatParticulateModifier();
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            _modifierEnvironmentDefault = modifier as SnowModifier;
        }

        public override void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            // CurrentIntensity cast to int indexes SetsModifier, so the array needs one entry per
            // intensity value in enum order.
            var sets = _modifierEnvironmentDefault.SetsModifier[(int)environmentConfigurationOverride.CurrentIntensity];

            // The same snow intensity goes to five global names, each read by different shaders.
            Shader.SetGlobalFloat("SnowAmount", sets.SnowIntensity);
            Shader.SetGlobalFloat("GlobalSnow", sets.SnowIntensity);
            Shader.SetGlobalFloat("SnowIntensity", sets.SnowIntensity);
            Shader.SetGlobalFloat("_SnowIntensity", sets.SnowIntensity);

            Shader.SetGlobalFloat("SnowAssetIntensity", sets.SnowIntensity);

            Shader.SetGlobalFloat("SnowConeIntensity", sets.SnowConeIntensity);

            Shader.SetGlobalFloat("_Winter", sets.WinterIntensity);

            _microsplatSnowModifier.Update(sets.MicrosplatSnowProperties.snow_minmax_height);

            _microsplatParticulateModifier.Update(sets.MicrosplatParticulateProperties.wind_particulate_rotation, sets.MicrosplatParticulateProperties.wind_particulate_strength, sets.MicrosplatParticulateProperties.snow_particulate_strength);
        }

        public override void Revert()
        {
            Shader.SetGlobalFloat("SnowAmount", zerof);
            Shader.SetGlobalFloat("GlobalSnow", zerof);
            Shader.SetGlobalFloat("SnowIntensity", zerof);
            Shader.SetGlobalFloat("_SnowIntensity", zerof);

            Shader.SetGlobalFloat("SnowAssetIntensity", zerof);

            Shader.SetGlobalFloat("SnowConeIntensity", zerof);

            Shader.SetGlobalFloat("_Winter", zerof);

            // Unlike Apply, Revert does not touch _microsplatParticulateModifier.
            _microsplatSnowModifier.Update(_microsplatSnowModifier.DefaultMinMaxHeight);
        }

        /// <summary>
        /// Only non-zero fields are written. For example, a set with SnowIntensity 0.5,
        /// SnowConeIntensity 0 and WinterIntensity 0.3 writes SnowIntensity and SnowAssetIntensity
        /// as 0.5 and _Winter as 0.3. SnowConeIntensity, SnowAmount, GlobalSnow and _SnowIntensity
        /// keep their previous values. Microsplat settings are not touched, and the direct cast
        /// throws InvalidCastException for a non-SnowModifier.
        /// </summary>
        public override List<ModifierEnvironment> SetModifier(IModifierEnvironment modifierEnvironment, EnvironmentParams.TIntensity intensity)
        {
            var snowModifier = (SnowModifier)modifierEnvironment;
            var sets = snowModifier.SetsModifier[(int)intensity];

            if (sets.SnowIntensity != zerof)
            {
                Shader.SetGlobalFloat("SnowIntensity", sets.SnowIntensity);
                Shader.SetGlobalFloat("SnowAssetIntensity", sets.SnowIntensity);
            }

            if (sets.SnowConeIntensity != zerof) Shader.SetGlobalFloat("SnowConeIntensity", sets.SnowConeIntensity);

            if (sets.WinterIntensity != zerof) Shader.SetGlobalFloat("_Winter", sets.WinterIntensity);

            return sets.ModifiersNeeded;
        }
    }
}
