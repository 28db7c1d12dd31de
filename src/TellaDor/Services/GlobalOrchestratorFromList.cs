using System;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Tells when the orchestrator has brought every service up: at once if it already has,
    /// otherwise through OnInitializationComplete.
    /// </summary>
    public class GlobalOrchestratorFromList
    {
        private IOrchestrator orchestrator;

        public bool AreServiceInitialized => orchestrator.OrchestratorReady;

        public event Action OnInitializationComplete;

        /// <summary>
        /// The orchestrator's load progress: a message and the fraction done.
        /// </summary>
        public event LoadProgress OnLoadProgress;

        /// <summary>
        /// The return from the simulation to the menus. Nothing in the tree raises it yet.
        /// </summary>
        public event Action OnBackFromSimulationEvent;

        [Inject]
        private void Construct(IOrchestrator orchestrator)
        {
            this.orchestrator = orchestrator;
            orchestrator.Ready += _ => OnInitializationComplete?.Invoke();
            orchestrator.OnLoadProgress += (info, percentage) => OnLoadProgress?.Invoke(info, percentage);
        }
    }
}
