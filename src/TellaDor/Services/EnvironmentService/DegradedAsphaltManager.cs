/*
 * Apply writes the preset's degraded-asphalt intensity to the "DegradedAsphaltAmount" and
 * "CrackAssetIntensity" shader globals. Revert sets both back to 0.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class DegradedAsphaltManager : ModifiersManager
    {
        private static Camera[] camerasWithEffects;
        private DegradedAsphaltModifier _modifierEnvironmentDefault;

        public DegradedAsphaltManager()
        {
            _modifierManagerType = EnvironmentParams.TModifiers.DEGRADED_ASPHALT;
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            _modifierEnvironmentDefault = modifier as DegradedAsphaltModifier;
        }

        public override void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            // Both globals take the same preset value, so the two effects always move together.
            Shader.SetGlobalFloat("DegradedAsphaltAmount", _modifierEnvironmentDefault.DegradedAsphaltIntensity);
            Shader.SetGlobalFloat("CrackAssetIntensity", _modifierEnvironmentDefault.DegradedAsphaltIntensity);
        }


        public override void Revert()
        {
            // Zero is the off state for both globals, matching the pair that Apply sets.
            Shader.SetGlobalFloat("DegradedAsphaltAmount", 0);
            Shader.SetGlobalFloat("CrackAssetIntensity",0);
        }

        public void DeactivateModifier()
        {
        }
    }
}
