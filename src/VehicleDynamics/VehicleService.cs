using System;
using TellaDor.Services;
using TellaDor.Signals;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDatabase;
using VehicleFactory;
using Zenject;

namespace VehicleDynamics
{
    /// <summary>
    /// Spawns the user's vehicle when the scene initializes: the factories load its pieces, the
    /// root, physics and model are put together, the dynamics are set up around the physics
    /// controller, the vehicle is injected and handed to its IUserVehicleReliant parts. Spawn
    /// signals then move it to the requested pose.
    /// </summary>
    public class VehicleService : IVehicleService, IVehicleFactoryService, ISceneService
    {
        [Inject] private IGameObjectCreationService creationService = null;
        [Inject] private VehicleFactory.VehicleFactory vehicleFactory = null;
        [Inject] private VehicleFactory.UserVehicleFactory userVehicleFactory = null;
        [Inject] private SignalBus signalBus = null;
        [Inject] private DiContainer container = null;
        [Inject] private IVehicleDatabaseService vehicleDatabase = null;

        private BaseUserVehicle mainVehicle;
        private Vehicle dynamics;
        private Action onVehicleReady;

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }
        public bool IsSpawning { get; private set; }
        public IUserVehicle MainVehicle => mainVehicle;
        public IUserVehicle[] Trailers { get; } = new IUserVehicle[0];
        public bool HasTrailers => Trailers.Length > 0;
        public IUserVehicle LastVehicle => Trailers.Length > 0 ? Trailers[Trailers.Length - 1] : mainVehicle;
        public UserVehicleFactory UserVehicleFactory => userVehicleFactory;
        public MotorVehicleFactory MotorVehicleFactory => vehicleFactory as MotorVehicleFactory;
        /// <summary>
        /// The student's vehicle as the instructor station sees it: there, the vehicle this
        /// service spawns; other stations have none.
        /// </summary>
        public IRemoteMotorVehicle RemoteMotorVehicle => SimMode.IsInstructorMode() ? mainVehicle : null;
        public VehicleDatabase.UserVehicleHelper StaticInfo => vehicleDatabase.GetById(mainVehicle.Id);
        /// <summary>
        /// The static data of the student's vehicle; null while there is none.
        /// </summary>
        public VehicleDatabase.UserVehicleHelper RemoteStaticInfo => RemoteMotorVehicle == null ? null : StaticInfo;

        /// <summary>
        /// Whether the transform is part of the student's vehicle as another station sees it.
        /// </summary>
        public bool IsRemoteVehicle(Transform transform) => RemoteMotorVehicle != null && transform.IsChildOf(RemoteMotorVehicle.GraphicVehicle.transform);

        public event ServiceReady OnServiceReady;
#pragma warning disable 67
        public event ServiceInitializationFailed OnServiceFailed;
#pragma warning restore 67
        public event Action OnStartSpawn;
        public event Action OnCompletedSpawn;
        public event Action OnRemoteVehicle;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            signalBus.Subscribe<SpawnRequestedSignalByTransform>(OnSpawnRequestedByTransform);
            signalBus.Subscribe<SpawnRequestedSignalByVectorQuaternion>(OnSpawnRequestedByVectorQuaternion);
            vehicleFactory.Setup(creationService, OnFactoryLoaded);
            userVehicleFactory.Setup(creationService, OnFactoryLoaded);
        }

        public void SubscribeVehicleReady(Action onReady)
        {
            if (IsServiceReady) onReady();
            else onVehicleReady += onReady;
        }

        private void OnFactoryLoaded()
        {
            if (mainVehicle != null || !vehicleFactory.IsReady() || !userVehicleFactory.IsReady()) return;

            mainVehicle = vehicleFactory.InstantiateRoot();
            mainVehicle.Id = vehicleFactory.Id;
            VPPIntegration physics = vehicleFactory.InstantiatePhysics();
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(mainVehicle.transform, physics.transform);
            GameObject model = vehicleFactory.InstantiateGraphics();
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(physics.transform, model.transform);
            mainVehicle.Model3D = model;

            // The vehicle's parts get their services before the vehicle sets them up.
            container.InjectGameObject(mainVehicle.gameObject);
            dynamics = physics.GetComponent<Vehicle>();
            dynamics.Init(physics.vehicle);
            mainVehicle.Dynamics = dynamics;

            foreach (var reliant in mainVehicle.GetComponentsInVehicle<IUserVehicleReliant>()) reliant.SetUserVehicle(mainVehicle);
            foreach (var behaviour in mainVehicle.GetComponentsInVehicle<BaseUserVehicleBehaviour>()) behaviour.InitWithDependencies(mainVehicle);

            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
            var subscribers = onVehicleReady;
            onVehicleReady = null;
            subscribers?.Invoke();
            if (RemoteMotorVehicle != null) OnRemoteVehicle?.Invoke();
        }

        private void OnSpawnRequestedByTransform(SpawnRequestedSignalByTransform signal)
        {
            Spawn(signal.Transform.position, signal.Transform.rotation);
        }

        private void OnSpawnRequestedByVectorQuaternion(SpawnRequestedSignalByVectorQuaternion signal)
        {
            Spawn(signal.Position, signal.Rotation);
        }

        /// <summary>
        /// Places the vehicle, stopped, at the pose; a request before the vehicle exists waits
        /// for it.
        /// </summary>
        private void Spawn(Vector3 position, Quaternion rotation)
        {
            if (mainVehicle == null)
            {
                SubscribeVehicleReady(() => Spawn(position, rotation));
                return;
            }
            IsSpawning = true;
            OnStartSpawn?.Invoke();
            dynamics.OnStartSpawn();
            foreach (var behaviour in mainVehicle.GetComponentsInVehicle<BaseUserVehicleBehaviour>()) behaviour.StartSpawn();
            Transform vehicleTransform = dynamics.VehicleBase.transform;
            vehicleTransform.position = position;
            vehicleTransform.rotation = rotation;
            dynamics.VehicleBase.speed = 0f;
            dynamics.OnFinishSpawn();
            foreach (var behaviour in mainVehicle.GetComponentsInVehicle<BaseUserVehicleBehaviour>()) behaviour.EndSpawn();
            IsSpawning = false;
            Debug.Log("User vehicle spawned at " + position);
            OnCompletedSpawn?.Invoke();
        }

        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        public void FinalizeInScene()
        {
            signalBus.TryUnsubscribe<SpawnRequestedSignalByTransform>(OnSpawnRequestedByTransform);
            signalBus.TryUnsubscribe<SpawnRequestedSignalByVectorQuaternion>(OnSpawnRequestedByVectorQuaternion);
            if (mainVehicle != null)
            {
                foreach (var behaviour in mainVehicle.GetComponentsInVehicle<BaseUserVehicleBehaviour>()) behaviour.Dispose();
                UnityEngine.Object.Destroy(mainVehicle.gameObject);
            }
            mainVehicle = null;
            vehicleFactory.Dispose();
            userVehicleFactory.Dispose();
        }
    }
}
