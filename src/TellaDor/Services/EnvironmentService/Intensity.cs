/*
 * Callback type for the OnIntensity event, given the new intensity level.
 */
namespace TellaDor.Services.EnvironmentService
{
    public delegate void Intensity(EnvironmentParams.TIntensity intensity);
}
