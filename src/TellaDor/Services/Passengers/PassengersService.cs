using System.Collections.Generic;
using TellaDor.Services.Passengers.Managers;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// The scene's passengers: once the scene's vehicle is there it starts its managers (the bus
    /// stops'), updates them each frame and finishes them with the scene; it tells of the stop the
    /// bus heads for and of the stop it comes near.
    /// </summary>
    public class PassengersService : ISceneService, ITickable
    {
        [Inject] private DiContainer container;

        private List<IPassengersServiceManager> managers = new List<IPassengersServiceManager>();
        private List<IPassengersServiceUpdateManager> updateManagers = new List<IPassengersServiceUpdateManager>();

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }

        public event ServiceReady OnServiceReady;
#pragma warning disable 67
        public event ServiceInitializationFailed OnServiceFailed;
#pragma warning restore 67

        /// <summary>
        /// The managers are made now, when the vehicle whose perception they follow is there.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            managers = container.ResolveAll<IPassengersServiceManager>();
            updateManagers = container.ResolveAll<IPassengersServiceUpdateManager>();
            foreach (var busStopManager in container.ResolveAll<IBusStopManager>())
            {
                busStopManager.OnBusStopSelected += busStop => Debug.Log("Bus stop selected: " + busStop.name);
                busStopManager.OnBusStopNearby += busStop => Debug.Log("Bus stop nearby: " + busStop.name);
            }
            foreach (var manager in managers) manager.Init();
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// A manager that left the scene (no bus stops in it) is not updated.
        /// </summary>
        public void Tick()
        {
            if (!IsServiceReady) return;
            foreach (var manager in updateManagers)
                if (!(manager is Object unityObject) || unityObject != null) manager.OnUpdate();
        }

        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        public void FinalizeInScene()
        {
            IsServiceReady = false;
            foreach (var manager in managers) manager.Finish();
        }
    }
}
