namespace TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin
{
    /// <summary>
    /// The plugin that brings up the AGX simulation; the scene services ask it whether AGX is on.
    /// </summary>
    public interface IAlgorixEnablerPlugin : IOrchestratorPlugin
    {
        bool IsEnabled { get; }
        AGXUnity.Simulation AGXSimulation { get; }
    }
}
