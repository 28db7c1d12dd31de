using TellaDor.HUD.DataObject;
using TellaDor.Services;

namespace TellaDor.HUD
{
    /// <summary>
    /// Hands the loading screen the orchestrator whose progress it shows.
    /// </summary>
    public class GlobalOrchestratorScreenData : ScreenData
    {
        public GlobalOrchestratorFromList GlobalOrchestrator;
    }
}
