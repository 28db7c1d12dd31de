/*
 * Event-driven loading. Initialize fills one queue and starts the first service, and each
 * service's ready event dequeues the next, until an empty queue raises the plugin's Initialized.
 * Scene services are recorded as they start, so FinalizeInExercise and FinalizeInScene reach
 * exactly those, the latter in reverse order. Handlers are attached to a service just before it
 * starts and removed when it reports back.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.HUD;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>
    /// Initializes the global services that are not ready yet, then the scene services in
    /// ServicesInitializationList order, one at a time, each waiting for the previous one's ready
    /// event. A failure stops the load and is reported as a plugin error.
    /// </summary>
    public class ServicesLoaderPlugin : BaseOrchestratorPlugin, IServicesLoaderPlugin
    {
        /// <summary>
        /// Injected lists can hold the same instance more than once, hence the Distinct calls
        /// below.
        /// </summary>
        [Inject] private List<IGlobalService> globalServices;
        [Inject] private List<ISceneService> sceneServices;
        [Inject] private IContextService context;

        /// <summary>
        /// Services not yet started, globals first and then scene services.
        /// </summary>
        private readonly Queue<IService> pending = new Queue<IService>();
        /// <summary>
        /// Scene services in the order they were started, including any that failed, used by both
        /// finalize passes.
        /// </summary>
        private List<ISceneService> initializedSceneServices = new List<ISceneService>();

        /// <summary>
        /// Clearing first lets a repeat Initialize start from an empty queue and list.
        /// </summary>
        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            pending.Clear();
            initializedSceneServices.Clear();
            // Globals that are already ready are skipped, so they are not initialized again.
            foreach (var service in globalServices.Distinct().Where(s => !s.IsServiceReady)) pending.Enqueue(service);
            foreach (var service in OrderedSceneServices()) pending.Enqueue(service);
            InitializeNextService();
        }

        /// <summary>
        /// Each service sorts by the first listed type it is an instance of, so a subclass or an
        /// implementer of a listed interface takes that slot. An unlisted service gets order.Count
        /// plus its own position: with 3 listed types, an unlisted service at position 5 sorts at
        /// 8, after every listed one. OrderBy is stable, so ties keep injection order.
        /// </summary>
        private IEnumerable<ISceneService> OrderedSceneServices()
        {
            var order = ServicesInitializationList.SceneInitializationOrder;
            var services = sceneServices.Distinct().ToList();
            return services.OrderBy(s =>
            {
                int index = order.FindIndex(type => type.IsInstanceOfType(s));
                return index < 0 ? order.Count + services.IndexOf(s) : index;
            });
        }

        private void InitializeNextService()
        {
            // With nothing left, or nothing queued at all, the plugin reports initialized.
            if (pending.Count == 0)
            {
                Initialized();
                return;
            }
            var service = pending.Dequeue();
            progressMessage.message = "Initializing " + service.ServiceName;
            Debug.Log("Initializing service [" + service.ServiceName + "]");
            // Handlers go on before the service starts, because a service may report ready inside
            // its own initialization call; the next service then starts from within that call.
            service.OnServiceReady += OnServiceReady;
            service.OnServiceFailed += OnServiceFailed;
            // A service that is both global and scene takes the scene path. A service that is
            // neither gets no call, and the chain moves on only if it raises ready by itself.
            if (service is IGlobalService globalService && !(service is ISceneService)) globalService.GlobalInitialization();
            else if (service is ISceneService sceneService)
            {
                // Recorded before InitializeInScene, so it is finalized even if its start fails.
                initializedSceneServices.Add(sceneService);
                sceneService.InitializeInScene(context.CurrentExerciseConfiguration);
            }
        }

        private void OnServiceReady(IService service)
        {
            // Detaching stops a later ready or failure event from this service from advancing the
            // chain again.
            service.OnServiceReady -= OnServiceReady;
            service.OnServiceFailed -= OnServiceFailed;
            Debug.Log("Service ready [" + service.ServiceName + "]");
            InitializeNextService();
        }

        private void OnServiceFailed(IService service, int group, int code, string message)
        {
            service.OnServiceReady -= OnServiceReady;
            service.OnServiceFailed -= OnServiceFailed;
            // The rest of the queue is never started; pending keeps those services until the next
            // Initialize clears it.
            Error(group, code, message);
        }

        public void FinalizeInExercise()
        {
            // Runs in start order and leaves the list intact for FinalizeInScene.
            foreach (var service in initializedSceneServices) service.OnExerciseEndInScene();
        }

        public void FinalizeInScene()
        {
            // Reverse of start order, so each service finalizes before the ones started ahead of
            // it; the list is then emptied.
            for (int i = initializedSceneServices.Count - 1; i >= 0; i--) initializedSceneServices[i].FinalizeInScene();
            initializedSceneServices.Clear();
        }
    }
}
