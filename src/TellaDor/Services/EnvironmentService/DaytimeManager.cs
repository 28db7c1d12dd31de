/*
 * Sets the global "ArtificialLight" shader float from the daytime preset entry for the current
 * daytime, and Revert sets it back to 0.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class DaytimeManager : ModifiersManager
    {
        private DaytimeModifier _modifierEnvironmentDefault;

        public DaytimeManager()
        {
            _modifierManagerType = EnvironmentParams.TModifiers.DAYTIME;
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            _modifierEnvironmentDefault = modifier as DaytimeModifier;
        }

        public override void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            // Keyed by the override's CurrentDaytime. A daytime with no dictionary entry throws
            // KeyNotFoundException, and a preset that was never set throws on access.
            Shader.SetGlobalFloat("ArtificialLight", _modifierEnvironmentDefault.Dictionary[environmentConfigurationOverride.CurrentDaytime].ArtificialLight);
        }

        public override void Revert()
        {
            Shader.SetGlobalFloat("ArtificialLight", 0);
        }
        

        public override void Dispose()
        {
            
        }
    }
}
