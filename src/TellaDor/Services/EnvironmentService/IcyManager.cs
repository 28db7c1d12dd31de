/*
 * Applies icy shader amounts, Microsplat snow height and particulate wind settings from a single
 * IcyModifier preset; the override argument is ignored, so there are no intensity levels. Revert
 * zeroes both icy globals and restores both Microsplat modifiers to their default values. Each
 * manager creates its own Microsplat modifier instances in the constructor.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class IcyManager : ModifiersManager
    {
        private MicrosplatSnowModifier _microsplatSnowModifier;
        private MicrosplatParticulateModifier _microsplatParticulateModifier;
        private IcyModifier _modifierEnvironmentDefault;
        private const float _zeroF = 0f;

        public IcyManager()
        {
            _modifierManagerType = EnvironmentParams.TModifiers.ICY;
            _microsplatSnowModifier = new MicrosplatSnowModifier();
            _microsplatParticulateModifier = new MicrosplatParticulateModifier();
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            _modifierEnvironmentDefault = modifier as IcyModifier;
        }

        public override void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            // SetPresetDefault must have run with an IcyModifier, otherwise `as` left this null
            // and Apply throws.
            Shader.SetGlobalFloat("IcyAmount", _modifierEnvironmentDefault.IcyIntensity);

            Shader.SetGlobalFloat("IcyAssetIntensity", _modifierEnvironmentDefault.IcyIntensity);

            _microsplatSnowModifier.Update(_modifierEnvironmentDefault.MicrosplatSnowProperties.snow_minmax_height);

            _microsplatParticulateModifier.Update(_modifierEnvironmentDefault.MicrosplatParticulateProperties.wind_particulate_rotation, _modifierEnvironmentDefault.MicrosplatParticulateProperties.wind_particulate_strength, _modifierEnvironmentDefault.MicrosplatParticulateProperties.snow_particulate_strength);
        }

        public override void Revert()
        {
            Shader.SetGlobalFloat("IcyAmount", _zeroF);

            Shader.SetGlobalFloat("IcyAssetIntensity", _zeroF);

            // Revert restores defaults from the modifier objects themselves, not from the preset.
            _microsplatSnowModifier.Update(_microsplatSnowModifier.DefaultMinMaxHeight);

            _microsplatParticulateModifier.Update(_microsplatParticulateModifier.DefaultWindParticulateRotation, _microsplatParticulateModifier.DefaultWindParticulateStrength, _microsplatParticulateModifier.DefaultSnowParticulateStrength);
        }
    }
}
