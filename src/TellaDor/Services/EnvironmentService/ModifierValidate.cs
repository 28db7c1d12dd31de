/*
 * Argument-free callback type used by the OnValidateFail event.
 */
namespace TellaDor.Services.EnvironmentService
{
    public delegate void ModifierValidate();
}
