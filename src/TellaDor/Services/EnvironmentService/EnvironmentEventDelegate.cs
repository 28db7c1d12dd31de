/*
 * Declares the callback type for an environment event being switched on or off.
 */
namespace TellaDor.Services.EnvironmentService
{
    public delegate void EnvironmentEventDelegate(IEnvironmentEvent sender, bool enable);
}
