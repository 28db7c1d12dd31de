/*
 * Wraps an injected CullingManager as a scene service: initialization starts culling, marks the
 * service ready and notifies OnServiceReady listeners, finalization ends culling, and exercise end
 * does nothing.
 */
using TellaDor;
using TellaDor.Configuration;
using Core.CullingSystem;
using TellaDor.Services;
using Zenject;

namespace TellaDor.Services
{
    public class CullingService : ICullingService
    {
        public string ServiceName { get; private set; }
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        private CullingManager _cullingManager;
        [Inject]
        void Construct(CullingManager cullingManager)
        {
            _cullingManager = cullingManager;
        }

        /// <summary>
        /// The exercise configuration is not read; IsServiceReady is set before the event fires, so
        /// handlers already see it as true.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _cullingManager.InitializeCulling();
            IsServiceReady = true;
            if (OnServiceReady.IsNotNull())
                OnServiceReady(this);
        }

        public void FinalizeInScene()
        {
            _cullingManager.FinalizeCulling();
        }

        public void OnExerciseEndInScene()
        {
        }

    }
}
