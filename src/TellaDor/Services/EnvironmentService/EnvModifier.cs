/*
 * Declares a callback reporting an environment modifier and whether it is enabled.
 */
namespace TellaDor.Services.EnvironmentService
{
    public delegate void EnvModifier(EnvironmentParams.TModifier modifier, bool isEnabled);
}
