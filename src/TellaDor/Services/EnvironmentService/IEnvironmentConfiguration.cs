/*
 * Read-only view of the environment's current state: daytime, weather, rain and wind intensity,
 * wind direction, degrees and hour, and an on or off flag per modifier event. GetTypesEnabled and
 * GetModifiersEnabled return what is enabled, next to the ModifiersApplied list.
 */
using System.Collections.Generic;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The environment's current values and the modifiers applied.
    /// </summary>
    public interface IEnvironmentConfiguration
    {
        EnvironmentParams.TDaytime CurrentDaytime { get; }
        EnvironmentParams.TWeather CurrentWeather { get; }
        EnvironmentParams.TIntensity CurrentIntensity { get; }
        EnvironmentParams.TIntensity CurrentIntensityWind { get; }
        EnvironmentParams.TDirection CurrentDirectionWind { get; }
        int CurrentDegrees { get; }
        float CurrentDaytimeHour { get; }
        Dictionary<EnvironmentParams.TModifier, bool> CurrentModifierEventsState { get; }
        List<EnvironmentParams.TModifier> CurrentModifierEvents { get; }
        List<IModifierEnvironment> ModifiersApplied { get; }
        List<EnvironmentParams.TModifiers> GetTypesEnabled();
        List<IModifierEnvironment> GetModifiersEnabled();
    }
}
