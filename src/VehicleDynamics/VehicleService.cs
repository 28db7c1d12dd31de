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
    /// Spawns the user's vehicle when the scene initializes: the vehicle database gives the pieces
    /// of the vehicle the exercise names (VEHICLE_TYPE), the factories load them, the root,
    /// physics, model and cargo are put together, the dynamics are set up around the physics controller,
    /// the vehicle is injected and handed to its IUserVehicleReliant parts. A product with its
    /// own user vehicle factory (LogSim's AGX vehicles) has it assembled there. Spawn signals
    /// then move it to the requested pose.
    /// </summary>
    public class VehicleService : IVehicleService, IVehicleFactoryService, ISceneService
    {
        [Inject] private IGameObjectCreationService creationService = null;
        [Inject] private VehicleFactory.UserVehicleFactory userVehicleFactory = null;
        [Inject] private SignalBus signalBus = null;
        [Inject] private DiContainer container = null;
        [Inject] private IVehicleDatabaseService vehicleDatabase = null;
        [Inject] private IVehicleConfigurationParserService parser = null;
        [InjectOptional] private IFactory<int, Action<IUserVehicle>, IUserVehicle> productVehicleFactory = null;

        private VehicleFactory.VehicleFactory vehicleFactory;
        private BaseUserVehicle productVehicle;
        private BaseUserVehicle mainVehicle;
        private IVehicle dynamics;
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

        /// <summary>
        /// A VEHICLE_TYPE that the database does not list, or whose vehicle has no pieces, fails
        /// the service.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            string menuKey = parser.UserVehicle.MenuKey;
            var staticInfo = vehicleDatabase.GetByMenuKey(menuKey);
            var pieces = staticInfo == null ? null : vehicleDatabase.PiecesCollection.GetMotorVehiclePieceCollection(staticInfo.UserVehicle.id);
            if (pieces == null)
            {
                OnServiceFailed?.Invoke(this, ServiceError.INVALID_STATE, ServiceErrorCode.InitializationFail, string.Format("No vehicle [{0}] in the vehicle database", menuKey));
                return;
            }
            signalBus.Subscribe<SpawnRequestedSignalByTransform>(OnSpawnRequestedByTransform);
            signalBus.Subscribe<SpawnRequestedSignalByVectorQuaternion>(OnSpawnRequestedByVectorQuaternion);
            vehicleFactory = new MotorVehicleFactory(pieces, new ParsedSettings(), staticInfo.MotorVehicle.SerializedSettings, container);
            vehicleFactory.Setup(creationService, OnFactoryLoaded);
            userVehicleFactory.Setup(creationService, OnFactoryLoaded);
            productVehicleFactory?.Create(pieces.id, OnProductVehicle);
        }

        private void OnProductVehicle(IUserVehicle vehicle)
        {
            productVehicle = (BaseUserVehicle)vehicle;
            OnFactoryLoaded();
        }

        public void SubscribeVehicleReady(Action onReady)
        {
            if (IsServiceReady) onReady();
            else onVehicleReady += onReady;
        }

        private void OnFactoryLoaded()
        {
            if (mainVehicle != null || !vehicleFactory.IsReady() || !userVehicleFactory.IsReady()) return;
            if (productVehicleFactory != null)
            {
                // The product's factory has assembled and set the vehicle up.
                if (productVehicle == null) return;
                mainVehicle = productVehicle;
                container.InjectGameObject(mainVehicle.gameObject);
            }
            else
            {
                mainVehicle = vehicleFactory.InstantiateRoot();
                mainVehicle.Id = vehicleFactory.Id;
                VPPIntegration physics = vehicleFactory.InstantiatePhysics();
                TransformUtils.AddChildAndResetItsLocalPositionAndRotation(mainVehicle.transform, physics.transform);
                GameObject model = vehicleFactory.InstantiateGraphics();
                TransformUtils.AddChildAndResetItsLocalPositionAndRotation(physics.transform, model.transform);
                mainVehicle.Model3D = model;
                new Assets.tellador.platform.VehicleDynamics.Scripts.User_Vehicle_Behaviours.ColorMaskHandler(model).Create();
                CargoManager cargo = vehicleFactory.InstantiateCargo();
                if (cargo != null) TransformUtils.AddChildAndResetItsLocalPositionAndRotation(physics.transform, cargo.transform);

                // The vehicle's parts get their services before the vehicle sets them up.
                container.InjectGameObject(mainVehicle.gameObject);
                var vehicle = physics.GetComponent<Vehicle>();
                vehicle.Init(physics.vehicle);
                mainVehicle.Dynamics = vehicle;
            }
            dynamics = mainVehicle.Dynamics;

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
            if (dynamics is Vehicle vehicle) vehicle.OnStartSpawn();
            else (dynamics as ComponentBasedModel.ConfigurableVehicle)?.OnStartSpawn();
            foreach (var behaviour in mainVehicle.GetComponentsInVehicle<BaseUserVehicleBehaviour>()) behaviour.StartSpawn();
            Transform vehicleTransform = dynamics.VehicleTransform.Transform;
            vehicleTransform.position = position;
            vehicleTransform.rotation = rotation;
            if (dynamics.VehicleBase != null) dynamics.VehicleBase.speed = 0f;
            if (dynamics is Vehicle spawned) spawned.OnFinishSpawn();
            else (dynamics as ComponentBasedModel.ConfigurableVehicle)?.OnFinishSpawn();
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
                // At once, while it is still the main vehicle: its parts let go of it as they go.
                UnityEngine.Object.DestroyImmediate(mainVehicle.gameObject);
            }
            mainVehicle = null;
            productVehicle = null;
            vehicleFactory?.Dispose();
            userVehicleFactory.Dispose();
        }
    }
}
