/*
 * Declares a callback that receives the environment's time of day.
 */
namespace TellaDor.Services.EnvironmentService
{
    public delegate void Daytime(EnvironmentParams.TDaytime daytime);
}
