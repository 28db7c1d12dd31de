/*
 * Sets the OilAmount and OilAssetIntensity shader globals to one preset value on Apply and zeroes
 * both on Revert. The override argument is ignored. SetPresetDefault must first supply an
 * OilModifier, otherwise the `as` cast leaves null and Apply throws.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class OilManager : ModifiersManager
    {
        static Camera[] camerasWithEffects;
        OilModifier _modifierEnvironmentDefault;

        public OilManager()
        {
            _modifierManagerType = EnvironmentParams.TModifiers.OIL;
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            _modifierEnvironmentDefault = modifier as OilModifier;
        }

        public override void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            Shader.SetGlobalFloat("OilAmount", _modifierEnvironmentDefault.OilIntensity);

            Shader.SetGlobalFloat("OilAssetIntensity", _modifierEnvironmentDefault.OilIntensity);
        }

        public override void Revert()
        {
            Shader.SetGlobalFloat("OilAmount", 0);

            Shader.SetGlobalFloat("OilAssetIntensity", 0);
        }
    }
}
