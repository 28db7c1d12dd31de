/*
 * Sets hail shader globals from the hail preset's set for the requested intensity. Unless an
 * aquaplaning modifier is in the applied list, it also sets rain amount, wet-asset intensity and
 * Microsplat water values. Revert zeroes the hail globals and, under the same condition, zeroes
 * the wet values and resets water to the Microsplat modifier's defaults.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class HailManager : ModifiersManager
    {
        private MicrosplatWaterModifier _microsplatWaterModifier;
        private HailModifier _modifierEnvironmentDefault;

        public HailManager()
        {
            _modifierManagerType = EnvironmentParams.TModifiers.HAIL;
            _microsplatWaterModifier = new MicrosplatWaterModifier();
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            _modifierEnvironmentDefault = modifier as HailModifier;
        }

        public override void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            // CurrentIntensity cast to int indexes SetsModifier, so the array needs one entry per
            // intensity value in enum order. If SetPresetDefault was not given a HailModifier,
            // `as` left this null and it throws.
            var sets = _modifierEnvironmentDefault.SetsModifier[(int)environmentConfigurationOverride.CurrentIntensity];

            Shader.SetGlobalFloat("_HailIntensity", sets.HailIntensity);
            // HailConeIntensity is driven by the same value as _HailIntensity; the set has no
            // separate cone value.
            Shader.SetGlobalFloat("HailConeIntensity", sets.HailIntensity);
            Shader.SetGlobalFloat("_WeatherParticles", sets.WeatherParticles ? 1 : 0);

            // Returning here leaves the wet and water values untouched while aquaplaning is
            // applied; the hail globals above are still set.
            foreach (var modifier in _envService.EnvironmentConfig.ModifiersApplied)
                if (modifier is AquaplaningModifier) return;

            Shader.SetGlobalFloat("RainAssetIntensity", sets.WetAssetIntensity);
            Shader.SetGlobalFloat("RainAmount", sets.WetAssetIntensity);
            _microsplatWaterModifier.Update(sets.MicrosplatWaterProperties.puddle_params, sets.MicrosplatWaterProperties.stream_max, sets.MicrosplatWaterProperties.rain_intensity);
        }

        public override void Revert()
        {
            Shader.SetGlobalFloat("_HailIntensity", 0);
            Shader.SetGlobalFloat("HailConeIntensity", 0);
            Shader.SetGlobalFloat("_WeatherParticles", 0);

            foreach (var modifier in _envService.EnvironmentConfig.ModifiersApplied)
                if (modifier is AquaplaningModifier) return;

            Shader.SetGlobalFloat("RainAssetIntensity", 0);
            Shader.SetGlobalFloat("RainAmount", 0);
            _microsplatWaterModifier.Update(_microsplatWaterModifier.DefaultPuddleParams, _microsplatWaterModifier.DefaultStreamMax, _microsplatWaterModifier.DefaultRainIntensity);
        }
    }
}
