/*
 * Collects the scene's audio managers and drives their lifecycle. InitializeInScene marks the
 * service ready and waits for the orchestrator's load to complete. FinishInitialization then
 * creates the vehicle's sound objects, gathers every active BaseAudioManager not yet registered
 * and calls Init on each. Managers that register after that are initialized at once, and the
 * exercise end finishes every manager and stops all engine sounds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio
{
    public class SceneAudioService : MonoService, ISceneAudioService
    {
        [Inject] private IGlobalAudioService globalAudioService;
        private bool managersInitialized;
        [Inject] private VehicleDynamics.IVehicleService vehicleService;
        [Inject] private IFactory<GameObject[], GameObject, bool> logicVehicleSounds;
        [Inject] private IOrchestrator orchestrator;
        
        private List<ISceneAudioManager> managers = new List<ISceneAudioManager>();

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed; 
        
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                // A second instance fails here and never subscribes to load completion.
                OnServiceFailed?.Invoke(this, ServiceFailedCode.CODE_SERVICE_IN_SCENE_ALREADY_INSTANCED, 1, 
                    $"Service {ServiceName} has been instanced twice");
                return;
            }
            orchestrator.OnLoadComplete += FinishInitialization;
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        private void FinishInitialization()
        {
            if (ObjectUtil.IsNotNull(vehicleService.StaticInfo.VehicleSounds))
            {
                if ( vehicleService.StaticInfo.VehicleSounds.AudioManagers != null)
                    logicVehicleSounds.Create(vehicleService.StaticInfo.VehicleSounds.AudioManagers, gameObject);
                // audioPieces are created only when a sound bank has loaded, while AudioManagers
                // objects are created regardless.
                if (globalAudioService.IsBankLoaded())
                    logicVehicleSounds.Create(vehicleService.StaticInfo.VehicleSounds.audioPieces, gameObject);
            }

            // Runs after the factory calls, so any BaseAudioManager on objects the factory created
            // can be found by FindObjectsOfType.
            LoadManagers();
            InitManagers();
        }

        public void FinalizeInScene()
        {
            managers.Clear();
            managers = null;
        }

        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
            FinalizeManagers();
        }

        public void RegisterManager(Managers.BaseAudioManager manager)
        {
            // Duplicates are ignored. Before InitManagers has run, the manager waits to be
            // initialized with the rest.
            if (managers.Contains(manager)) return;
            managers.Add(manager);
            if (managersInitialized)
                manager.Init();
        }

        private void LoadManagers()
        {
            // Only managers that need to be initialized in Awake and not before are updated on the last initialization.
            managers.AddRange(FindObjectsOfType<Managers.BaseAudioManager>().ToList().Where(manager=> !managers.Contains(manager)));
        }

        private void InitManagers()
        {
            // The foreach casts each entry to BaseAudioManager, and every entry added in this
            // class is one.
            foreach (Managers.BaseAudioManager manager in managers)
            {
                manager.Init();
            }
            managersInitialized = true;
        }
        private void FinalizeManagers()
        {
            foreach (Managers.BaseAudioManager manager in managers)
            {
                manager.Finish();
            }
            // Also stops sounds that no manager tracked.
            globalAudioService.StopAll();
        }
    }
}
