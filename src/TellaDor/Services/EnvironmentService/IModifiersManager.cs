/*
 * Contract for the manager of one modifier kind, named by ModifiersType. It is set up with
 * Initialize and a default preset, then applied and reverted against a configuration override.
 * SetModifier returns the list of modifier entries for a chosen intensity, and the step methods
 * hand the resulting level back through their out parameter.
 */
using System.Collections.Generic;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// One weather or surface modifier: given its preset, applied and reverted.
    /// </summary>
    public interface IModifiersManager
    {
        EnvironmentParams.TModifiers ModifiersType { get; }
        void Initialize(EnvironmentConfigurationParams environmentConfigurationOverride);
        void SetPresetDefault(IModifierEnvironment modifier);
        void Apply(EnvironmentConfigurationParams environmentConfigurationOverride);
        void Revert();
        void Dispose();
        List<ModifierEnvironment> SetModifier(IModifierEnvironment modifierEnvironment, EnvironmentParams.TIntensity intensity);
        bool UpIntensity(EnvironmentConfigurationParams environmentConfigurationOverride, out EnvironmentParams.TIntensity intensity);
        bool DownIntensity(EnvironmentConfigurationParams environmentConfigurationOverride, out EnvironmentParams.TIntensity intensity);
    }
}
