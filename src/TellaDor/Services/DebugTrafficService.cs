/*
 * Runs a scene's traffic simulation: InitializeInScene reads the traffic and scenery settings,
 * hands them to the first traffic spawner found in the scene, fits bounds colliders and a player
 * finder to the user vehicle outside replay mode, pairs traffic lights, and asks the vehicle
 * factory for a pool of traffic cars. Created cars collect in OnVehicleCreated until the counted
 * total is reached; InitSpawner then gives the pool to the spawner and bumps a counter that must
 * reach systemsToInitialize before OnServiceReady fires. Spawn requests start at the player
 * finder's current lane and point and walk the lane network forward or backward by a distance.
 * They then place vehicles through the spawner, or request networked prefabs whose target
 * transforms wait in a name-keyed table until OnNetSpawn applies them. Lane-change, stop and
 * traffic-light notifications from the player finder and reserve points are relayed as this
 * service's own events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using Zenject;
using Random = UnityEngine.Random;


namespace TellaDor.Services
{
    public partial class DebugTrafficService : MonoBehaviour, ITrafficService, ISceneService, IService, IRebootable
    {
        /// <summary>
        /// Zenject factory injected as _encapsuleColliderFactory; SetVehicleComponents creates one
        /// instance for the main vehicle and one more for each trailer.
        /// </summary>
        public class ColliderFactory : Factory<EncapsulateColliderUtility>
        {
        }

        /// <summary>
        /// Zenject factory injected as _playerFinderFactory; SetVehicleComponents uses it to create
        /// the player finder that every lane walk starts from.
        /// </summary>
        public class PlayerFinderFactory : Factory<JALTALORTrafficPlayerFinder>
        {
        }

        public string ServiceName => "ITrafficService";

        /// <summary>
        /// Set only by CheckServiceInitialized, once the initialization counter reaches its target.
        /// </summary>
        public bool IsServiceReady { get; private set; }

        public ITrafficVehicleFactoryService FactoryService { get; set; }

        /// <summary>
        /// Its laneFound and pointFound give the start of every forward or backward walk over the
        /// lane network.
        /// </summary>
        public JALTALORTrafficPlayerFinder PlayerFinder
        {
            get { return _playerFinder; }
            set { _playerFinder = value; }
        }

        /// <summary>
        /// Finds the spawner lazily on first read. InitializeInScene reads this property before
        /// anything else, and later methods use _trafficSpawner directly, so they depend on that
        /// first lookup having filled the field.
        /// </summary>
        public JALTALORTrafficSpawner TrafficSpawner
        {
            get
            {
                if (ObjectUtil.IsNull(_trafficSpawner))
                {
                    FindTrafficSpawner();
                }

                return _trafficSpawner;
            }
        }

        public TSMainManager TsMainManager { get; }

        public void FindTrafficSpawner()
        {
            // Takes whichever spawner Unity returns first. If the scene has none, the loop body
            // never runs and _trafficSpawner stays null.
            JALTALORTrafficSpawner[] spawners = FindObjectsOfType<JALTALORTrafficSpawner>();

            foreach (JALTALORTrafficSpawner jaltalorTrafficSpawner in spawners)
            {
                _trafficSpawner = jaltalorTrafficSpawner;
                break;
            }
        }

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        public event Action OnSpawnBrokenCar;
        public event Action<TVehicleType> OnVehicledSpawned;
        public event Action<float> OnTrafficIntensityChanged;
        public event Action OnTrafficCleared;
        public event Action OnCrossingEntityCleared;

        /// <summary>
        /// Plain auto-properties: neither overload of SetTrafficIntensity reads or writes
        /// TrafficIntensityLocked or TrafficIntensity.
        /// </summary>
        public bool TrafficIntensityLocked { get; set; }

        public float TrafficIntensity { get; set; }
        public event Action<TCrossingEntityType> OnCrossingEntitySpawned;
        public event Action OnSpawnAccident;
        public event Action<TSLaneInfo> OnUserLaneChange;
        public event Action<TSLaneInfo, int> OnUserStopSpot;
        public event Action<TSLaneInfo, int> OnUserStopNextNodeEnter;

        public event Action<TSTrafficLight, int> OnUserTrafficLightEnter;
        public event Action<TSTrafficLight, int> OnUSerTrafficLightNextNodeEnter;
        public event Action<TSLaneInfo, int> OnReservedNodeStep;
        public event Action<TSLaneInfo, int> OnUserYieldSpot;
        public event Action<TSLaneInfo, int> OnUserYieldNextNodeEnter;
        public event Action<TSPoints> PlacedInPriorityNode;
        public event Action<TSPoints> StopWatched;
        public event Action<TSPoints> StopCrossed;
        public event Action<TSPoints> StopFinished;
        public event Action<TSTrafficLight> TrafficLightWatched;
        public event Action<TSTrafficLight> TrafficLightCrossed;
        public event Action<TSTrafficLight> TrafficLightFinished;
        public event Action<LaneInfo> NewNodeReached;
        public event Action<LaneInfo> UpdatedLaneInfo;
        public event Action<VehicleAroundEventsArg> VehicleBehind;
        public event Action OnVehicleOvertakingSpawned;
        public event Action OnTrafficJamCreated;
        public event Action<TArmyExplosionEvents> OnArmyExplosionSpawned;
        public event Action OnSpawnBarricade;
        public event Action OnSpawnAmbush;

        /// <summary>
        /// Zenject calls this after the [Inject] fields are filled, so _vehicleService is
        /// available. The ready handler stores the last vehicle's dynamics for
        /// CalculateVehicleLength. The completed-spawn handler initializes the player finder
        /// against the lane network.
        /// </summary>
        [Inject]
        private void Inject()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
            _vehicleService.OnCompletedSpawn += OnCompletedVehicleSpawned;
        }

        /// <summary>
        /// Each handler is checked for null because SetVehicleComponents, which creates the player
        /// finder and subscribes these handlers, does not run in replay mode.
        /// </summary>
        private void OnDestroy()
        {
            _vehicleService.OnCompletedSpawn -= OnCompletedVehicleSpawned;

            if (_playerFinder != null) _playerFinder.LaneChanged -= OnPointChanged;
            if (_playerReservePoints != null)
            {
                _playerReservePoints.StopConnectorFound -= OnStopConnectorFound;
                _playerReservePoints.TrafficLightFound -= OnTrafficLightFound;
            }
        }

        /// <summary>
        /// Order matters here. The TrafficSpawner getter must find the spawner before
        /// _trafficSpawner.manager is read. The colliders and player finder are attached before the
        /// vehicle pool is requested. The parameterless SetTrafficIntensity runs last, so the fixed
        /// Amount it sets does not change the pool size that CreateTrafficVehicles has just
        /// computed.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _trafficSetting = _configuration.GetSetting<TrafficSetting>();
            _basicScenerySetting = _configuration.GetSetting<SceneryService.BasicScenerySetting>();
            TrafficSpawner.Container = _container;
            TrafficSpawner.SetSettings(_trafficSetting, _basicScenerySetting);
            _trafficNetworkManager = _trafficSpawner.manager;

            // In replay mode no colliders, player finder or event subscriptions are created, so
            // the lane walks have no player finder unless one is assigned through PlayerFinder.
            if (!simMode.IsReplayMode())
                SetVehicleComponents();

            InitializeTrafficLights();

            // Parent for networked prefabs and emergency cars. ClearCrossingEntities destroys its
            // children, so it must exist before any spawn request.
            _spawnedEntitiesContainer = new GameObject("SpawnedEntitiesContainer");
            CreateTrafficVehicles();
            SetTrafficIntensity();
        }

        public void OnExerciseEndInScene()
        {
        }

        /// <summary>
        /// Links each logic light to the graphic light that shares its id. A logic light with no
        /// matching graphic is left uninitialized. Two graphic lights with the same ID make
        /// Dictionary.Add throw an ArgumentException. The TSTrafficLight components are initialized
        /// separately, whether or not they were paired.
        /// </summary>
        private void InitializeTrafficLights()
        {
            _TrafficLightList = FindObjectsOfType<LogicTrafficLight>();

            GraphicTrafficLight[] graphicTrafficLights = FindObjectsOfType<GraphicTrafficLight>();

            Dictionary<int, GraphicTrafficLight> graphicLightsDic = new Dictionary<int, GraphicTrafficLight>();

            foreach (GraphicTrafficLight light in graphicTrafficLights)
            {
                graphicLightsDic.Add(light.ID, light);
            }

            foreach (LogicTrafficLight light in _TrafficLightList)
            {
                GraphicTrafficLight currentLight;
                if (graphicLightsDic.TryGetValue(light._id, out currentLight)) light.InitializeTrafficLight(currentLight);
            }

            TSTrafficLight[] trafficLights = FindObjectsOfType<TSTrafficLight>();

            foreach (TSTrafficLight light in trafficLights)
            {
                light.Initialize();
            }
        }

        public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType)
        {
        }

        public IEnumerator<float> SpawnTrafficEntity(TrafficVehicleInfo.Id id, int laneindex, CoroutineResult<TSTrafficAI> output) { throw new NotImplementedException(); }
        public IEnumerator<float> SpawnTrafficEntity(TrafficVehicleInfo.Id id, Vector3 pos, Quaternion rot, int laneindex, int pointIndex, CoroutineResult<TSTrafficAI> output) { throw new NotImplementedException(); }
        public void ReleaseTrafficEntity(TSTrafficAI entity) { throw new NotImplementedException(); }
        public void SpawnCrossingEntityByDifficulty(TCrossingEntityType cType = TCrossingEntityType.pedestrian, TDifficulty diff = TDifficulty.Easy) { }

        /// <summary>
        /// Removes only the spawner's cars; objects under the spawned-entities container stay.
        /// </summary>
        public void ClearTraffic()
        {
            _trafficSpawner.RemoveAllCars();
            OnTrafficCleared?.Invoke();
        }

        public void ClearCrossingEntities()
        {
            // Unity's Destroy is deferred to the end of the frame, so childCount stays the same
            // during the loop and indexing by i reaches every child.
            for (int i = 0; i < _spawnedEntitiesContainer.transform.childCount; i++)
            {
                Destroy(_spawnedEntitiesContainer.transform.GetChild(i).gameObject);
            }

            OnCrossingEntityCleared?.Invoke();
        }

        /// <summary>
        /// Acts only when the exercise parameters contain SCENARIO. For the value "testland", in
        /// any letter case, Amount becomes 0. Otherwise Amount is totalAmountOfCars times the
        /// intensity clamped to 0..1, rounded; for example, 40 cars at intensity 0.63 gives 25.2,
        /// which rounds to 25. An intensity of about 0 also removes the cars already driving. The
        /// event receives the unclamped value.
        /// </summary>
        public void SetTrafficIntensity(float intensity)
        {
            if(_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out var scenarioParameter))
            {
                _trafficSpawner.Amount = scenarioParameter.ToLower() == "testland"
                    ? 0
                    : Mathf.RoundToInt(_trafficSpawner.totalAmountOfCars * Mathf.Clamp(intensity, 0f, 1f));
                if (Mathf.Approximately(intensity, 0f)) ClearTraffic();

                OnTrafficIntensityChanged?.Invoke(intensity);
            }
        }

        /// <summary>
        /// The placement does not depend on diff: the broken car always goes 100 units ahead along
        /// the forward lane walk. Nothing is requested when the walk finds no position.
        /// </summary>
        public void SpawnBrokenCarByDifficulty(TDifficulty diff)
        {
            GetPositionAndRotationInFrontOf(100f, out var position, out var rotation);

            if (position.HasValue && rotation.HasValue)
            {
                // The target transform is keyed by prefab name and read back in OnNetSpawn. A
                // second request for the same prefab before the first object arrives overwrites
                // the entry, so both arrivals take the newer transform.
                _netSpawningObjects[_trafficSetting.BrokenCarPrefab.name] = new TargetTransform(position.Value, rotation.Value, -1, -1);
                _gameObjectCreationService.NetCreate(_trafficSetting.BrokenCarPrefab, OnNetSpawn);
                // Raised when the creation is requested, before OnNetSpawn has placed the object.
                OnSpawnBrokenCar?.Invoke();
            }
        }

        /// <summary>
        /// The same path as SpawnBrokenCarByDifficulty, but with the crash prefab and a fixed 100
        /// units ahead; diff is not read.
        /// </summary>
        public void SpawnAccidentByDifficulty(TDifficulty diff)
        {
            GetPositionAndRotationInFrontOf(100f, out var position, out var rotation);

            if (position.HasValue && rotation.HasValue)
            {
                _netSpawningObjects[_trafficSetting.CrashPrefab.name] = new TargetTransform(position.Value, rotation.Value, -1, -1);
                _gameObjectCreationService.NetCreate(_trafficSetting.CrashPrefab, OnNetSpawn);
                OnSpawnAccident?.Invoke();
            }
        }

        /// <summary>
        /// Same as SpawnAccidentByDifficulty with a caller-chosen distance ahead; a distance of 0
        /// or less puts the crash at the player's current lane point.
        /// </summary>
        public void SpawnAccidentByDistance(float distance)
        {
            GetPositionAndRotationInFrontOf(distance, out var position, out var rotation);

            if (position.HasValue && rotation.HasValue)
            {
                _netSpawningObjects[_trafficSetting.CrashPrefab.name] = new TargetTransform(position.Value, rotation.Value, -1, -1);
                _gameObjectCreationService.NetCreate(_trafficSetting.CrashPrefab, OnNetSpawn);
                OnSpawnAccident?.Invoke();
            }
        }

        /// <summary>
        /// Broken-car counterpart of SpawnAccidentByDistance, using the same forward walk and
        /// name-keyed pending transform.
        /// </summary>
        public void SpawnBrokenCarByDistance(float distance)
        {
            GetPositionAndRotationInFrontOf(distance, out var position, out var rotation);

            if (position.HasValue && rotation.HasValue)
            {
                _netSpawningObjects[_trafficSetting.BrokenCarPrefab.name] = new TargetTransform(position.Value, rotation.Value, -1, -1);
                _gameObjectCreationService.NetCreate(_trafficSetting.BrokenCarPrefab, OnNetSpawn);
                OnSpawnBrokenCar?.Invoke();
            }
        }

        public void SpawnVehicleByDistance(TrafficVehicleInfo.Id vehicleId, float distance = 10f, bool isEmergencyCar = false)
        {
            // line to compensate distance from exercise coordinates to agx/unity coordinates.
            // `distance` is the distance from back of the traffic car to back of the user car minus the traffic car length
            // an error is probably introduced when the user car doesn't have uniform shape
            var vehicleLength = CalculateVehicleLength();

            // with this correction `distance` is back of the traffic car to back of the use vehicle
            distance = vehicleLength + distance;

            // For example, with a vehicle length of 12 and a requested distance of 10, the walk
            // goes back 22 units. The results go into fields rather than locals because the
            // factory callback reads them when the vehicle arrives. The lambda below also reads
            // the fields at that time, so a newer request made before then moves the earlier
            // vehicle as well.
            GetPositionAndRotationBehind( distance, out _targetposition, out _targetrotation, out _pointindex, out _laneindex);

            if (_targetposition.HasValue && _targetrotation.HasValue && _laneindex.HasValue && _pointindex.HasValue)
            {
                // A regular vehicle is only placed on the lane; OnEmergencySpawn also turns on an
                // emergency vehicle's lights, particles and sounds.
                var callback = new Action<GameObject>(vehicle => _trafficSpawner.AddCarAtPositionWithRotation(vehicle.GetComponent<JALTALORTrafficAI>(),
                    _targetposition.Value, _targetrotation.Value, _laneindex.Value, _pointindex.Value));
                if (isEmergencyCar)
                {
                   callback = new Action<GameObject>(OnEmergencySpawn);
                }

                // Nothing is created unless the backward walk produced all four values.
                _trafficVehicleFactoryService.Create(vehicleId, callback);
                // Raised when the vehicle is requested, not when the factory callback has placed
                // it.
                OnVehicledSpawned?.Invoke(isEmergencyCar ? TVehicleType.emergency : TVehicleType.car);
            }
        }

        /// <summary>
        /// Needs a prefab in CrossingEntities whose CrossingEntityMovement has the type cType;
        /// List.Find returns null when none matches. The object is then placed 5 units to the side
        /// of the lane point found ahead.
        /// </summary>
        public void SpawnCrossingEntity(TCrossingEntityType cType = TCrossingEntityType.pedestrian,
            float distance = 50f) //type and distance 
        {
            GetPositionAndRotationCrossEntity(distance, out var position, out var rotation);

            if (position.HasValue && rotation.HasValue)
            {
                var crossingEntity = _trafficSetting.CrossingEntities.Find(item => item.GetComponent<CrossingEntityMovement>().Type == cType);

                _netSpawningObjects[crossingEntity.name] = new TargetTransform(position.Value, rotation.Value, -1, -1);
                _gameObjectCreationService.NetCreate(crossingEntity, OnNetSpawn);
                OnCrossingEntitySpawned?.Invoke(cType);

            }
        }

        /// <summary>
        /// A positive distance walks ahead. Zero or a negative distance walks back by the vehicle
        /// length plus the magnitude; for example, -5 with a length of 12 walks 17 units back. Both
        /// out values are null when the walk runs out of lane.
        /// </summary>
        public void GetPositionRelativeToUserVehicle(float distance, out Vector3? position, out Quaternion? rotation)
        {
            // if the distance is greater than 0.0 then the object will be set in front of the user
            if (distance > 0.0f)
            {
                GetPositionAndRotationInFrontOf(distance, out position, out rotation);
            }
            // else the object will be set behind the user vehicle
            else
            {
                var vehicleLength = CalculateVehicleLength();
                distance = vehicleLength + -distance;
                GetPositionAndRotationBehind(distance, out position, out rotation);
            }
        }

        /// <summary>
        /// The straight-line distance between the main vehicle's and the last vehicle's transform
        /// positions. It needs _lastVehicleQuery, which OnVehicleReady sets.
        /// </summary>
        private float CalculateVehicleLength()
        {
            Vector3 userCarPosition = _vehicleService.MainVehicle.Dynamics.VehicleTransform.Position;
            Vector3 lastVehiclePosition = _lastVehicleQuery.VehicleTransform.Position;

            return (userCarPosition - lastVehiclePosition).magnitude;
        }

        /// <summary>
        /// The player finder can only use the lane network after the user vehicle has finished
        /// spawning. When the finder was never created, as in replay mode, this does nothing.
        /// </summary>
        private void OnCompletedVehicleSpawned()
        {
            if (_playerFinder != null) _playerFinder.Initialize(_trafficNetworkManager);
        }

        private void OnVehicleReady()
        {
            _lastVehicleQuery = _vehicleService.LastVehicle.Dynamics;
        }

        /// <summary>
        /// The pool size comes from the spawner's Amount at this moment. A total of zero
        /// initializes the spawner right away with an empty list, because no OnVehicleCreated call
        /// could ever reach that total. An id missing from the map gets 0 vehicles from
        /// TryGetValue.
        /// </summary>
        private void CreateTrafficVehicles()
        {
            _carsContainer = new GameObject("TrafficCarsContainer");
            _totalcars = CalculateTotalCars();
            if (_totalcars == 0)
                InitSpawner();
            for (int i = 0; i < _trafficSetting.VehiclesIds.Count; i++)
            {
                _maxVehiclePerType.TryGetValue(_trafficSetting.VehiclesIds[i].Id, out var vehicleAmount);
                for (int x = 0; x < vehicleAmount; x++)
                {
                    _trafficVehicleFactoryService.Create(_trafficSetting.VehiclesIds[i].Id, OnVehicleCreated);
                }
            }
        }

        /// <summary>
        /// Each type gets floor(Amount × Proportion / 100). With Amount 30 and proportions 50, 30
        /// and 20, that is 15, 9 and 6, which totals 30. With three types at 33.3 each, every type
        /// gets floor(9.99) = 9, which totals 27. A vehicle id listed twice makes Dictionary.Add
        /// throw.
        /// </summary>
        private int CalculateTotalCars()
        {
            _maxVehiclePerType = new Dictionary<TrafficVehicleInfo.Id, int>();
            int totalCars = 0;
            for (int i = 0; i < _trafficSetting.VehiclesIds.Count; i++)
            {
                int maxVehicleAmount =
                    Mathf.FloorToInt(_trafficSpawner.Amount * _trafficSetting.VehiclesIds[i].Proportion / 100f);

                _maxVehiclePerType.Add(_trafficSetting.VehiclesIds[i].Id, maxVehicleAmount);
                totalCars += maxVehicleAmount;
            }

            return totalCars;
        }

        /// <summary>
        /// Pooled cars are kept inactive under the cars container. The equality test hands the pool
        /// to the spawner exactly once, when the count first reaches the total from
        /// CalculateTotalCars.
        /// </summary>
        private void OnVehicleCreated(GameObject vehicle)
        {
            vehicle.SetActive(false);
            vehicle.transform.parent = _carsContainer.transform;
            _trafficVehicles.Add(vehicle);

            var particleEmmiter = vehicle.GetComponentInChildren<TrafficParticleEmmiter>();
            if (particleEmmiter != null) particleEmmiter.Initialize();

            if (_totalcars == _trafficVehicles.Count)
            {
                InitSpawner();
            }
        }

        /// <summary>
        /// Clears the spawner's initializeOnStart flag before passing it the pooled vehicles, and
        /// counts one initialized system toward readiness.
        /// </summary>
        private void InitSpawner()
        {
            _trafficSpawner.initializeOnStart = false;
            _trafficSpawner.InitializeMe(_trafficVehicles);

            systemsInitialized++;

            CheckServiceInitialized();
        }

        /// <summary>
        /// Readiness needs systemsInitialized to equal systemsToInitialize, which starts at 2. The
        /// event fires on each call where the two are equal.
        /// </summary>
        private void CheckServiceInitialized()
        {
            if (systemsInitialized == systemsToInitialize)
            {
                IsServiceReady = true;
                OnServiceReady?.Invoke(this);
            }
        }

        private void SetVehicleComponents()
        {
            // The main vehicle gets one bounds-collider wrapper and each trailer gets its own.
            var encapsuleCollider = _encapsuleColliderFactory.Create();
            _playerFinder = _playerFinderFactory.Create();

            encapsuleCollider.gameObject.transform.position = Vector3.zero;
            encapsuleCollider.gameObject.transform.rotation = Quaternion.identity;
            _vehicleService.MainVehicle.AddChild(encapsuleCollider.transform);

            var vehicleController = _vehicleService.MainVehicle.GetComponentInVehicle<VehiclePhysics.VPVehicleController>();

            // The controller's rotation is zeroed around the bounds call and then restored, so the
            // bounds are measured with the vehicle unrotated. Afterwards the collider is turned to
            // match the vehicle.
            var currentRotation = vehicleController.transform.rotation;
            vehicleController.transform.rotation = Quaternion.identity;
            encapsuleCollider.AddChildBoundsCollider(vehicleController.gameObject, true);
            vehicleController.transform.rotation = currentRotation;
            encapsuleCollider.gameObject.transform.rotation = vehicleController.transform.rotation;


            for (int i = 0; i < _vehicleService.Trailers.Length; i++)
            {
                var trailerCollider = _encapsuleColliderFactory.Create();
                trailerCollider.gameObject.transform.position = Vector3.zero;
                trailerCollider.gameObject.transform.rotation = Quaternion.identity;
                _vehicleService.Trailers[i].AddChild(trailerCollider.transform);
                
                var pegasusVehicleController = _vehicleService.Trailers[i].GetComponentInVehicle<VehiclePhysics.VPVehicleController>();

                var rotation = pegasusVehicleController.transform.rotation;
                pegasusVehicleController.transform.rotation = Quaternion.identity;
                trailerCollider.AddChildBoundsCollider(pegasusVehicleController.gameObject, true);
                pegasusVehicleController.transform.rotation = rotation;
                trailerCollider.gameObject.transform.rotation = pegasusVehicleController.transform.rotation;
            }

            // The spawner and player finder become children of the main vehicle, so they follow
            // it.
            _trafficSpawner.gameObject.transform.position = Vector3.zero;
            _vehicleService.MainVehicle.AddChild(_trafficSpawner.gameObject.transform);

            _playerFinder.transform.position = Vector3.zero;
            _vehicleService.MainVehicle.AddChild(_playerFinder.transform);

            // These handlers turn the finder's lane changes and the reserve points' stop and light
            // findings into this service's events; OnDestroy removes them.
            _playerFinder.LaneChanged += OnPointChanged;
            _playerReservePoints.StopConnectorFound += OnStopConnectorFound;
            _playerReservePoints.TrafficLightFound += OnTrafficLightFound;
        }

        private void OnYieldConnectorFound(object sender, YieldConnectorEventArgs yieldConnectorEventArgs)
        {
            OnUserYieldSpot?.Invoke(yieldConnectorEventArgs.LaneInfo, yieldConnectorEventArgs.ConnectorIndex);
        }

        /// <summary>
        /// Passes the found light and its node index on to OnUserTrafficLightEnter.
        /// </summary>
        private void OnTrafficLightFound(object sender, TrafficLightEventArgs trafficLightEventArgs)
        {
            OnUserTrafficLightEnter?.Invoke(trafficLightEventArgs.TrafficLight, trafficLightEventArgs.node);
        }

        /// <summary>
        /// Passes only the stop point on to StopWatched; the other stop events are not raised here.
        /// </summary>
        private void OnStopConnectorFound(object sender, StopConnectorEventArgs stopConnectorEventArgs)
        {
            StopWatched?.Invoke(stopConnectorEventArgs.Point);
        }

        /// <summary>
        /// A Connector value of -1 means the player is on the lane's own points; any other value
        /// indexes a connector whose points are used instead. A reservationID of 0 is treated as
        /// unreserved. A reservation held by any other id raises both the reserved-node and the
        /// yield-next-node events. The traffic-light and forced-stop checks apply only while the
        /// player is on a connector.
        /// </summary>
        private void OnPointChanged(object sender, LaneChangedEventArgs laneChangedEventArgs)
        {
            var point = laneChangedEventArgs.Connector != -1
                ? _trafficNetworkManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].points[laneChangedEventArgs.Point]
                : _trafficNetworkManager.lanes[laneChangedEventArgs.Lane].points[laneChangedEventArgs.Point];

            if (point.reservationID != 0 && point.reservationID != _playerReservePoints.Id)
            {
                OnReservedNodeStep?.Invoke(_trafficNetworkManager.lanes[laneChangedEventArgs.Lane], laneChangedEventArgs.Point);
                OnUserYieldNextNodeEnter?.Invoke(_trafficNetworkManager.lanes[laneChangedEventArgs.Lane], laneChangedEventArgs.Point);
            }
            
            if (laneChangedEventArgs.Connector != -1)
            {
                if (_trafficNetworkManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].connectorReservedByTrafficLight)
                {
                    OnUSerTrafficLightNextNodeEnter?.Invoke(_trafficNetworkManager.lanes[laneChangedEventArgs.Lane]
                        .trafficLight, laneChangedEventArgs.Point);
                }

                if (_trafficNetworkManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].forcedStop)
                {
                    OnUserStopNextNodeEnter?.Invoke(_trafficNetworkManager.lanes[laneChangedEventArgs.Lane], laneChangedEventArgs.Point);
                }
            }
        }

        /// <summary>
        /// Returns only a position, using the same forward walk as GetPositionAndRotationInFrontOf;
        /// it returns null when a lane end has no straight connector.
        /// </summary>
        private Vector3? GetPositionInFrontOfCar(float distance)
        {
            int lanefound = _playerFinder.laneFound;
            int pointfound = _playerFinder.pointFound;
            float distfound = 0;
            Vector3 difVector = Vector3.zero;

            while (distfound < distance)
            {
                if (lanefound < _trafficNetworkManager.lanes.Length &&
                    pointfound < _trafficNetworkManager.lanes[lanefound].points.Length - 1)
                {
                    difVector = _trafficNetworkManager.lanes[lanefound].points[pointfound + 1].point - _trafficNetworkManager.lanes[lanefound].points[pointfound].point;
                    distfound += difVector.magnitude; //check distance
                    pointfound++;
                }
                else
                {
                    if (pointfound == _trafficNetworkManager.lanes[lanefound].points.Length - 1)
                    {
                        for (int i = 0; i < _trafficNetworkManager.lanes[lanefound].connectors.Length; i++)
                        {
                            if (_trafficNetworkManager.lanes[lanefound].connectors[i].direction == TSLaneConnector.Direction.Straight)
                            {
                                lanefound = _trafficNetworkManager.lanes[lanefound].connectors[i].nextLane;
                                pointfound = 0;
                                break;
                            }
                        }

                        if (pointfound != 0) return null;
                    }
                }
            }

            return _trafficNetworkManager.lanes[lanefound].points[pointfound].point;
        }

        private Vector3? GetPositionBehindCar(float distance)
        {
            int lanefound = _playerFinder.laneFound;
            int pointfound = _playerFinder.pointFound;
            float distfound = 0;
            Vector3 difVector;

            while (distfound < distance)
            {
                if (lanefound < _trafficNetworkManager.lanes.Length && pointfound > 1)
                {
                    difVector = _trafficNetworkManager.lanes[lanefound].points[pointfound].point - _trafficNetworkManager.lanes[lanefound].points[pointfound - 1].point;
                    distfound += difVector.magnitude; //check distance
                    pointfound--;
                }
                else return null;
            }

            return _trafficNetworkManager.lanes[lanefound].points[pointfound].point;
        }

        /// <summary>
        /// Both outs start as null and stay null if the walk stops early. The walk adds
        /// point-to-point segment lengths until the sum reaches distance, so it stops at the first
        /// point at or past that distance. At a lane's last point it follows the first connector
        /// whose direction is Straight to index 0 of that connector's next lane. For example, with
        /// 10-unit spacing, start at point 3 of a 6-point lane, and distance 25: it steps to points
        /// 4 and 5 (20), crosses to the next lane, steps to point 1 (30), and stops there.
        /// </summary>
        private void GetPositionAndRotationInFrontOf(float distance, out Vector3? position,
            out Quaternion? rotation)
        {
            int lanefound = _playerFinder.laneFound;
            int pointfound = _playerFinder.pointFound;


            position = null;
            rotation = null;

            Vector3 difVector = Vector3.zero;
            float distfound = 0;

            while (distfound < distance)
            {
                if (lanefound < _trafficNetworkManager.lanes.Length &&
                    pointfound < _trafficNetworkManager.lanes[lanefound].points.Length - 1)
                {
                    difVector = _trafficNetworkManager.lanes[lanefound].points[pointfound + 1].point -
                                _trafficNetworkManager.lanes[lanefound].points[pointfound].point;
                    distfound += difVector.magnitude; //check distance
                    pointfound++;
                }
                else
                {
                    if (pointfound == _trafficNetworkManager.lanes[lanefound].points.Length - 1)
                    {
                        for (int i = 0; i < _trafficNetworkManager.lanes[lanefound].connectors.Length; i++)
                        {
                            if (_trafficNetworkManager.lanes[lanefound].connectors[i].direction ==
                                TSLaneConnector.Direction.Straight)
                            {
                                lanefound = _trafficNetworkManager.lanes[lanefound].connectors[i].nextLane;
                                pointfound = 0;
                                break;
                            }
                        }

                        // When no straight connector exists, pointfound is still the last index
                        // and not 0, so the method returns with null outs.
                        if (pointfound != 0) return;
                    }
                }
            }

            position = _trafficNetworkManager.lanes[lanefound].points[pointfound].point;
            // Faces along the last segment walked. With a distance of 0 or less no segment is
            // walked, so difVector stays zero.
            rotation = Quaternion.LookRotation(difVector.normalized);
        }

        /// <summary>
        /// Walks backward along the current lane only; it never crosses into a previous lane. The
        /// condition pointfound &gt; 1 stops it at index 1. For example, start at point 6 with
        /// 5-unit spacing and distance 12: it steps to 5 (5), 4 (10) and 3 (15), then stops at
        /// point 3. Outs stay null if the lane runs out first.
        /// </summary>
        private void GetPositionAndRotationBehind(float distance, out Vector3? position, out Quaternion? rotation)
        {
            int lanefound = _playerFinder.laneFound;
            int pointfound = _playerFinder.pointFound;
            float distfound = 0;
            Vector3 difVector = Vector3.zero;

            position = null;
            rotation = null;

            while (distfound < distance)
            {
                if (lanefound < _trafficNetworkManager.lanes.Length && pointfound > 1)
                {
                    difVector = _trafficNetworkManager.lanes[lanefound].points[pointfound].point -
                                _trafficNetworkManager.lanes[lanefound].points[pointfound - 1].point;
                    distfound += difVector.magnitude; //check distance
                    pointfound--;
                }
                else return;
            }

            position = _trafficNetworkManager.lanes[lanefound].points[pointfound].point;
            // difVector points from point k-1 to point k, so the placed object faces the lane's
            // forward direction, not toward where the walk came from.
            rotation = Quaternion.LookRotation(difVector.normalized);
        }

        /// <summary>
        /// Same backward walk, also reporting the lane and pointfound + 1, the index one past the
        /// placement point. For example, placement at point 3 reports 4; SpawnVehicleByDistance
        /// passes these to the spawner.
        /// </summary>
        private void GetPositionAndRotationBehind(float distance, out Vector3? position, out Quaternion? rotation,
            out int? pointindex, out int? laneindex)
        {
            int lanefound = _playerFinder.laneFound;
            int pointfound = _playerFinder.pointFound;
            float distfound = 0;
            Vector3 difVector=Vector3.zero;

            position = null;
            rotation = null;
            pointindex = null;
            laneindex = null;

            while (distfound < distance)
            {
                if (lanefound < _trafficNetworkManager.lanes.Length && pointfound > 1)
                {
                    difVector = _trafficNetworkManager.lanes[lanefound].points[pointfound].point -
                                _trafficNetworkManager.lanes[lanefound].points[pointfound - 1].point;
                    distfound += difVector.magnitude; //check distance
                    pointfound--;
                }
                else return;
            }

            position = _trafficNetworkManager.lanes[lanefound].points[pointfound].point;
            rotation = Quaternion.LookRotation(difVector.normalized);
            laneindex = lanefound;
            pointindex = pointfound + 1;
        }

        /// <summary>
        /// The same forward walk as GetPositionAndRotationInFrontOf, then a sideways offset at the
        /// point found.
        /// </summary>
        private void GetPositionAndRotationCrossEntity(float distance, out Vector3? position,
            out Quaternion? rotation)
        {
            int lanefound = _playerFinder.laneFound;
            int pointfound = _playerFinder.pointFound;

            position = null;
            rotation = null;

            Vector3 difVector = Vector3.zero;
            float distfound = 0;

            while (distfound < distance)
            {
                if (lanefound < _trafficNetworkManager.lanes.Length &&
                    pointfound < _trafficNetworkManager.lanes[lanefound].points.Length - 1)
                {
                    difVector = _trafficNetworkManager.lanes[lanefound].points[pointfound + 1].point -
                                _trafficNetworkManager.lanes[lanefound].points[pointfound].point;
                    distfound += difVector.magnitude; //check distance
                    pointfound++;
                }
                else
                {
                    if (pointfound == _trafficNetworkManager.lanes[lanefound].points.Length - 1)
                    {
                        for (int i = 0; i < _trafficNetworkManager.lanes[lanefound].connectors.Length; i++)
                        {
                            if (_trafficNetworkManager.lanes[lanefound].connectors[i].direction ==
                                TSLaneConnector.Direction.Straight)
                            {
                                lanefound = _trafficNetworkManager.lanes[lanefound].connectors[i].nextLane;
                                pointfound = 0;
                                break;
                            }
                        }

                        if (pointfound != 0) return;
                    }
                }
            }

            // In Unity, Cross(up, forward) gives right, so the entity is put 5 units to the right
            // of the lane direction. For example, if the lane runs along +z, the entity goes at
            // point + (5, 0, 0) and faces -x, back across the lane.
            Vector3 crossVectorToTarget = Vector3.Cross(Vector3.up, difVector).normalized;
            position = _trafficNetworkManager.lanes[lanefound].points[pointfound].point + (crossVectorToTarget * 5f);
            rotation = Quaternion.LookRotation(crossVectorToTarget * -1f);
        }

        /// <summary>
        /// Fixed amount used during InitializeInScene, after the pool size has already been
        /// computed.
        /// </summary>
        private void SetTrafficIntensity()
        {
            _trafficSpawner.Amount = 30;
        }

        /// <summary>
        /// Returns the user lane's maxSpeed only when the network and its lanes exist, the index is
        /// not negative, and the lane's vehicleType flags have no StandardCar bit. In every other
        /// case it returns positive infinity.
        /// </summary>
        public float GetUserLaneSpeed()
        {
            float laneSpeed;
            var userLane = _playerFinder.laneFound;

            if (_trafficNetworkManager == null || _trafficNetworkManager.lanes == null)
                return Single.PositiveInfinity;

            if (userLane < 0 || userLane > _trafficNetworkManager.lanes.Length)
                laneSpeed = Single.PositiveInfinity;
            else
            {
                if (_trafficNetworkManager.lanes != null &&
                    ((_trafficNetworkManager.lanes[userLane].vehicleType & TSLaneInfo.VehicleType.StandardCar) <= 0))
                    laneSpeed = _trafficNetworkManager.lanes[userLane].maxSpeed;
                else
                    laneSpeed = Single.PositiveInfinity;
            }


            return laneSpeed;
        }

        private int lane;
        private int pastLane = -1;
        private bool res = true;

        /// <summary>
        /// Uses the same lane lookup and flag test as GetUserLaneSpeed, returning the lane's
        /// oppositeDirectionInfraction when they pass and true otherwise. The result is also stored
        /// in res.
        /// </summary>
        public bool GetOppDirLane()
        {
            lane = _playerFinder.laneFound;
            pastLane = -1;

            if (pastLane != lane)
            {
                pastLane = lane;

                if (_trafficNetworkManager == null || _trafficNetworkManager.lanes == null)
                    return true;

                if (lane < 0 || lane > _trafficNetworkManager.lanes.Length)
                    res = true;
                else
                {
                    if (_trafficNetworkManager.lanes != null &&
                        ((_trafficNetworkManager.lanes[lane].vehicleType & TSLaneInfo.VehicleType.StandardCar) <= 0))
                        res = _trafficNetworkManager.lanes[lane].oppositeDirectionInfraction;
                    else
                        res = true;
                }

                return res;
            }
            else
            {
                return res;
            }
        }

        /// <summary>
        /// Both settings are read in InitializeInScene and stay null until then.
        /// </summary>
        TrafficSetting _trafficSetting;
        SceneryService.BasicScenerySetting _basicScenerySetting;

        /// <summary>
        /// Looks up the arrival by its name without the clone suffix. An object with no pending
        /// entry is removed through the creation service. Entries are not removed after use, so
        /// later arrivals of the same prefab reuse the last transform stored for it.
        /// </summary>
        private void OnNetSpawn(GameObject gameObject)
        {
            if (!_netSpawningObjects.ContainsKey(gameObject.name.RemoveCloneSuffix()))
            {
                _gameObjectCreationService.Destroy(gameObject);
                return;
            }

            TargetTransform transformData = _netSpawningObjects[gameObject.name.RemoveCloneSuffix()];
            gameObject.transform.position = transformData.position;
            gameObject.transform.rotation = transformData.rotation;
            gameObject.transform.parent = _spawnedEntitiesContainer.transform;
        }

        /// <summary>
        /// The car is kept inactive while the spawner places it, using the target fields as they
        /// are when this callback runs. Its root must carry EmergencyCarLightsController and
        /// TrafficParticleEmmiter. Every child AudioSource is enabled.
        /// </summary>
        private void OnEmergencySpawn(GameObject gameObject)
        {
            gameObject.SetActive(false);
            _trafficSpawner.AddCarAtPositionWithRotation(gameObject.GetComponent<JALTALORTrafficAI>(),
                _targetposition.Value, _targetrotation.Value, _laneindex.Value, _pointindex.Value);
            gameObject.transform.parent = _spawnedEntitiesContainer.transform;
            gameObject.SetActive(true);
            gameObject.GetComponent<EmergencyCarLightsController>().enabled = true;
            gameObject.GetComponent<TrafficParticleEmmiter>().Initialize();
            AudioSource[] audios = gameObject.GetComponentsInChildren<AudioSource>();
            foreach (var audio in audios)
            {
                audio.enabled = true;
            }
        }

        public void FinalizeInScene()
        {
        }

        public TSLaneConnector GetConnectorBetweenLanes(TSLaneInfo originLane, TSLaneInfo endLane)
        {
            return null;
        }

        /// <summary>
        /// Pool filled by OnVehicleCreated and handed to the spawner in InitSpawner.
        /// </summary>
        private List<GameObject> _trafficVehicles = new List<GameObject>();
        private JALTALORTrafficSpawner _trafficSpawner;
        private JALTALORTrafficPlayerFinder _playerFinder;
        private JALTALORPlayerReservePoints _playerReservePoints = null;
        private TSMainManager _trafficNetworkManager;

        [Inject] private VehicleDynamics.IVehicleService _vehicleService;
        [Inject] private IGlobalSceneryService _globalSceneryService;
        [Inject] private IConfiguration _configuration;
        [Inject] private ITrafficVehicleFactoryService _trafficVehicleFactoryService;
        [Inject] private DiContainer _container;
        [Inject] private ColliderFactory _encapsuleColliderFactory;
        [Inject] private PlayerFinderFactory _playerFinderFactory;
        [Inject] private IGameObjectCreationService _gameObjectCreationService;
        [Inject] private IContextService _contextService;
        [Inject] private ISimulatorModes simMode;
        [Inject] private IInputService _inputService;

        private GameObject _carsContainer;
        private GameObject _spawnedEntitiesContainer;

        /// <summary>
        /// Expected pool size from CalculateTotalCars; OnVehicleCreated compares the pool count
        /// against it.
        /// </summary>
        private int _totalcars;

        /// <summary>
        /// Increased by InitSpawner; CheckServiceInitialized compares it with systemsToInitialize.
        /// </summary>
        private int systemsInitialized;
        private int systemsToInitialize = 2;

        /// <summary>
        /// Rebuilt by each CalculateTotalCars call; maps each vehicle id to its floor-rounded share
        /// of Amount.
        /// </summary>
        private Dictionary<TrafficVehicleInfo.Id, int> _maxVehiclePerType;
        private LogicTrafficLight[] _TrafficLightList;

        /// <summary>
        /// Written by the backward walk in SpawnVehicleByDistance and read later by the factory
        /// callbacks.
        /// </summary>
        private int? _pointindex;
        private int? _laneindex;

        /// <summary>
        /// Set in OnVehicleReady; CalculateVehicleLength uses it as the far end of the vehicle
        /// length.
        /// </summary>
        private IVehicle _lastVehicleQuery;

        /// <summary>
        /// Pending placements keyed by prefab name, written by the spawn requests and read by
        /// OnNetSpawn.
        /// </summary>
        private Dictionary<string, TargetTransform> _netSpawningObjects = new Dictionary<string, TargetTransform>();
    }
}
