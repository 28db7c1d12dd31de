namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>
    /// The plugin that adapts the loaded scene to the training manager's base product.
    /// </summary>
    public interface ITMLoaderPlugin : IOrchestratorPlugin
    {
    }
}
