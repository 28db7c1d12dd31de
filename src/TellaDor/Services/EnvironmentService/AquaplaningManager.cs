/*
 * Drives the wet-surface shader globals and splat water settings for aquaplaning. SetPresetDefault
 * stores the preset, and it must be called before Apply, which reads it; a preset of another type
 * leaves the field null. Apply pushes the preset's wetness into both global floats and its water
 * properties into the water modifier. Revert does not simply zero wetness: it falls back to the
 * wetness of an active rainy or hail modifier at the current intensity. It then restores the water
 * modifier's own defaults.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class AquaplaningManager : ModifiersManager
    {
        private MicrosplatWaterModifier _microsplatWaterModifier;
        private AquaplaningModifier _modifierEnvironmentDefault;

        public AquaplaningManager()
        {
            _modifierManagerType = EnvironmentParams.TModifiers.AQUAPLANING;
            _microsplatWaterModifier = new MicrosplatWaterModifier();
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            _modifierEnvironmentDefault = modifier as AquaplaningModifier;
        }

        public override void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            // Both globals get the same value, the preset's WetAssetIntensity, as they do in each
            // branch of SetBasicConfiguration.
            Shader.SetGlobalFloat("RainAssetIntensity", _modifierEnvironmentDefault.WetAssetIntensity);
            Shader.SetGlobalFloat("RainAmount", _modifierEnvironmentDefault.WetAssetIntensity);
            _microsplatWaterModifier.Update(_modifierEnvironmentDefault.MicrosplatWaterProperties.puddle_params,
                _modifierEnvironmentDefault.MicrosplatWaterProperties.stream_max, _modifierEnvironmentDefault.MicrosplatWaterProperties.rain_intensity);
        }

        public override void Revert()
        {
            SetBasicConfiguration();
            // Runs after the shader floats are settled, and puts the water modifier back to its
            // own stored defaults whether or not rain or hail is active.
            _microsplatWaterModifier.Update(_microsplatWaterModifier.DefaultPuddleParams,
                _microsplatWaterModifier.DefaultStreamMax, _microsplatWaterModifier.DefaultRainIntensity);
        }
        
        private void SetBasicConfiguration()
        {
            // The first rainy or hail modifier in the applied list wins, and the early return
            // keeps the zeroing below from overwriting its values.
            foreach (IModifierEnvironment modifier in _envService.EnvironmentConfig.ModifiersApplied)
            {
                if (modifier is RainyModifier)
                {
                    SetConfigRainy(modifier);
                    return;
                }
                if (modifier is HailModifier)
                {
                    SetConfigHail(modifier);
                    return;
                }
            }     
            
                        
            // Reached only when no rainy or hail modifier is applied, so wetness drops to zero.
            Shader.SetGlobalFloat("RainAmount", 0);
            Shader.SetGlobalFloat("RainAssetIntensity", 0);
        }

        private void SetConfigRainy(IModifierEnvironment modifierEnvironment)
        {
            RainyModifier rainyModifier = (RainyModifier) modifierEnvironment;
            // The current intensity's enum value is used directly as the array index, so each
            // intensity in use needs a matching entry in SetsModifier.
            RainyModifier.Sets sets = rainyModifier.SetsModifier[(int) _envService.EnvironmentConfig.CurrentIntensity];

            Shader.SetGlobalFloat("RainAmount", sets.WetAssetIntensity);
            Shader.SetGlobalFloat("RainAssetIntensity", sets.WetAssetIntensity);
        }

        private void SetConfigHail(IModifierEnvironment modifierEnvironment)
        {
            HailModifier hailModifier = (HailModifier) modifierEnvironment;
            // Same lookup as the rainy case: the intensity's integer value indexes the hail sets.
            HailModifier.Sets sets = hailModifier.SetsModifier[(int) _envService.EnvironmentConfig.CurrentIntensity];

            Shader.SetGlobalFloat("RainAmount", sets.WetAssetIntensity);
            Shader.SetGlobalFloat("RainAssetIntensity", sets.WetAssetIntensity);
        }
    }
}
