/*
 * Callback type for wind changes, giving intensity and direction together.
 */
namespace TellaDor.Services.EnvironmentService
{
    public delegate void WindConfig(EnvironmentParams.TIntensity intensity, EnvironmentParams.TDirection direction);
}
