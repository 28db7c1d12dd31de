/*
 * Declares a callback that hands listeners an environment configuration.
 */
namespace TellaDor.Services.EnvironmentService
{
    public delegate void EnvironmentConfig(IEnvironmentConfiguration environmentConfiguration);
}
