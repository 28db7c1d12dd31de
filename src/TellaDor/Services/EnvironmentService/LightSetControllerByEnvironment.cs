/*
 * Switches a set of light controllers to follow the environment's daytime: the lights are off
 * during DAY and on for every other daytime. Zenject injection registers the component with the
 * orchestrator. The orchestrator's initialize step subscribes to configuration changes and applies
 * the current daytime at once, and its finalize step removes that subscription.
 */
using Assets.tellador.CommonTools.Utils;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    public class LightSetControllerByEnvironment : MonoBehaviour, IInitializeInScene, IFinalizeInScene
    {
        /// <summary>
        /// Stored at injection and read only after the orchestrator calls InitializeInScene.
        /// </summary>
        IEnvironmentService environmentService;

        /// <summary>
        /// Reset fills this with every LightSetController under this object, including inactive
        /// ones; it can also be edited in the inspector.
        /// </summary>
        [SerializeField]
        private LightSetController[] lightSetController;

        /// <summary>
        /// Runs during Zenject injection, so the orchestrator subscription exists before any scene
        /// initialization.
        /// </summary>
        [Inject]
        void Inject(IOrchestrator orchestrator, IEnvironmentService environmentService)
        {
            this.environmentService = environmentService;
            SubscribeToFlow(orchestrator);
        }

        public void SubscribeToFlow(IOrchestrator orchestrator)
        {
            orchestrator.SubscribeInitializeInScene(this);
            orchestrator.SubscribeFinalizeInScene(this);
        }

        public void InitializeInScene()
        {
            environmentService.OnEnvConfiguration += OnEnvironmentConfiguration;

            // Applies the current daytime immediately rather than waiting for the next
            // configuration event.
            ChangeLights(environmentService.EnvironmentConfig.CurrentDaytime);
        }

        public void FinalizeInScene()
        {
            environmentService.OnEnvConfiguration -= OnEnvironmentConfiguration;
        }

        void OnEnvironmentConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            ChangeLights(environmentConfiguration.CurrentDaytime);
        }

        void ChangeLights(EnvironmentParams.TDaytime daytime)
        {
            // Only DAY turns the lights off; any other value turns them on.
            if (daytime == EnvironmentParams.TDaytime.DAY)
            {
                TurnOff();
            }
            else
            {
                TurnOn();
            }
        }

        void TurnOn()
        {
            foreach (LightSetController controller in lightSetController)
            {
                controller.TurnOn();
            }
        }

        void TurnOff()
        {
            foreach (LightSetController controller in lightSetController)
            {
                controller.TurnOff();
            }
        }

        /// <summary>
        /// Unity calls Reset in the editor when the component is added or reset.
        /// </summary>
        private void Reset()
        {
            lightSetController = GetComponentsInChildren<LightSetController>(true);
        }
    }
}
