namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>
    /// The plugin that initializes the bound services and ends and finalizes the scene ones.
    /// </summary>
    public interface IServicesLoaderPlugin : IOrchestratorPlugin
    {
        void FinalizeInExercise();
        void FinalizeInScene();
    }
}
