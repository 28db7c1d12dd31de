using TellaDor.HUD;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public delegate void OrchestratorPluginEvent(IOrchestratorPlugin plugin);
    public delegate void OrchestratorPluginErrorEvent(int groupCode, int errorCode, string reason);

    /// <summary>
    /// One step of the scene load: it reports back when it is up, when it is down, or what failed.
    /// </summary>
    public interface IOrchestratorPlugin
    {
        event OrchestratorPluginEvent OnPluginInitialized;
        event OrchestratorPluginEvent OnPluginDisposed;
        event OrchestratorPluginErrorEvent OnPluginError;
        void Initialize(IHUDMessage progressMessage);
        void Dispose();
    }
}
