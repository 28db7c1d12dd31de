/*
 * Callback type for the OnWeather event, given the new weather.
 */
namespace TellaDor.Services.EnvironmentService
{
    public delegate void Weather(EnvironmentParams.TWeather weather);
}
