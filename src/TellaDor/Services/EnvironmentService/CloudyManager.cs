/*
 * Registers under the CLOUDY type and stores the preset it is given. Apply, Revert and Dispose are
 * empty, so this class sets no shader or scene state.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class CloudyManager : ModifiersManager
    {
        private CloudyModifier _modifierEnvironmentDefault;

        public CloudyManager()
        {
            _modifierManagerType = EnvironmentParams.TModifiers.CLOUDY;
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            // A modifier of another type is stored as null.
            _modifierEnvironmentDefault = modifier as CloudyModifier;
        }

        public override void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
        }

        public override void Revert()
        {
        }
            
        public override void Dispose()
        {
            
        }
    }
}
