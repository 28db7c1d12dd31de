/*
 * Stores its SunnyModifier preset but makes no shader or scene changes on Apply, Revert or
 * Dispose.
 */
using AwesomeTechnologies.VegetationStudio;

namespace TellaDor.Services.EnvironmentService
{
    public class SunnyManager : ModifiersManager
    {
        private SunnyModifier _modifierEnvironmentDefault;

        public SunnyManager()
        {
            _modifierManagerType = EnvironmentParams.TModifiers.SUNNY;
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            _modifierEnvironmentDefault = modifier as SunnyModifier;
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
