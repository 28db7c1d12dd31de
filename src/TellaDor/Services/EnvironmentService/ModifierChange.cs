/*
 * Callback type carrying the modifier that was enabled or disabled.
 */
namespace TellaDor.Services.EnvironmentService
{
    public delegate void ModifierChange(IModifierEnvironment modifierEnvironment);
}
