/*
 * Sets rain shader globals from the rainy preset's set for the requested intensity. Unless an
 * aquaplaning modifier is in the applied list, it also sets wet-asset intensity and Microsplat
 * water values. Revert zeroes all rain globals, including RainAssetIntensity before the
 * aquaplaning check. Water is reset to the Microsplat defaults only when no aquaplaning modifier
 * is applied.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class RainyManager : ModifiersManager
    {
        private MicrosplatWaterModifier _microsplatWaterModifier;
        private RainyModifier _modifierEnvironmentDefault;

        public RainyManager()
        {
            _modifierManagerType = EnvironmentParams.TModifiers.RAINY;
            _microsplatWaterModifier = new MicrosplatWaterModifier();
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            _modifierEnvironmentDefault = modifier as RainyModifier;
        }

        public override void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            // CurrentIntensity cast to int indexes SetsModifier, so the array needs one entry per
            // intensity value in enum order.
            var sets = _modifierEnvironmentDefault.SetsModifier[(int)environmentConfigurationOverride.CurrentIntensity];

            Shader.SetGlobalFloat("_RainIntensity", sets.RainIntensity);
            // The same rain intensity goes to three global names, each read by different shaders.
            Shader.SetGlobalFloat("RainIntensity", sets.RainIntensity);
            Shader.SetGlobalFloat("RainAmount", sets.RainIntensity);
            Shader.SetGlobalFloat("_WeatherParticles", sets.WeatherParticles ? 1 : 0);

            // While aquaplaning is applied, the return skips only the wet-asset and water values;
            // the rain globals above are already set.
            foreach (var modifier in _envService.EnvironmentConfig.ModifiersApplied)
                if (modifier is AquaplaningModifier) return;

            Shader.SetGlobalFloat("RainAssetIntensity", sets.WetAssetIntensity);
            _microsplatWaterModifier.Update(sets.MicrosplatWaterProperties.puddle_params, sets.MicrosplatWaterProperties.stream_max, sets.MicrosplatWaterProperties.rain_intensity);
        }

        public override void Revert()
        {
            Shader.SetGlobalFloat("_RainIntensity", 0);
            Shader.SetGlobalFloat("RainAmount", 0);
            Shader.SetGlobalFloat("RainIntensity", 0);
            Shader.SetGlobalFloat("_WeatherParticles", 0);
            // This zeroing runs before the aquaplaning check, so RainAssetIntensity is cleared
            // even when the early return below happens.
            Shader.SetGlobalFloat("RainAssetIntensity", 0);
            Shader.SetGlobalFloat("_StaticRainIntensity", 0);

            foreach (var modifier in _envService.EnvironmentConfig.ModifiersApplied)
                if (modifier is AquaplaningModifier) return;

            Shader.SetGlobalFloat("RainAssetIntensity", 0);
            _microsplatWaterModifier.Update(_microsplatWaterModifier.DefaultPuddleParams, _microsplatWaterModifier.DefaultStreamMax, _microsplatWaterModifier.DefaultRainIntensity);
        }
    }
}
