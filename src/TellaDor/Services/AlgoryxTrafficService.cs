/*
 * Sets up road traffic for an AGX-based simulation scene. When the chosen scenario has traffic, it
 * creates a spawner tied to the scene's TSMainManager. In simulation mode it also pre-builds a
 * pool of inactive vehicles through the vehicle factory, and hands that pool to the spawner once
 * every requested vehicle has been reported back. Pool sizes come from the spawner's Amount split
 * by each vehicle type's proportion, and Amount is then scaled by the exercise's traffic
 * intensity. Each pooled vehicle's rigid body is registered with the collision service on creation
 * and deregistered at exercise end. Lane speeds are mapped through an optional speed setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services.Algoryx;
using TellaDor.Services.SceneryService;
using TellaDor.SimulatorModes;
using static TellaDor.Services.TrafficService;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleFactory;
using Zenject;

namespace TellaDor.Services
{
    public class AlgoryxTrafficService : MonoBehaviour, ITrafficService
    {
        [Inject] private TellaDor.SimulatorModes.ISimulatorModes simMode;
        [Inject] private IGlobalSceneryService _globalSceneryService;
        [Inject] private TellaDor.Services.SceneryService.ISceneryService _sceneryService;
        [Inject] private DiContainer _container;
        [Inject] private IContextService _contextService;
        [Inject] private ITrafficVehicleFactoryService _trafficVehicleFactoryService;
        [Inject] protected IVehicleService _vehicleService;
        [Inject] protected ColliderFactory _encapsuleColliderFactory;
        [Inject] protected IAlgoryxCollisionsService _collisionsService;
        [Inject] private TellaDor.Configuration.IConfiguration _configuration;

        /// <summary>
        /// Cached by TsMainManager on first lookup; LocalizeSpeeds reads this field directly, so it
        /// relies on InitializeInScene having read TsMainManager first.
        /// </summary>
        private TSMainManager _trafficNetworkManager;
        /// <summary>
        /// Pool of vehicles built by the factory: filled by OnVehicleCreated, handed to the spawner
        /// in InitSpawner and walked at exercise end to deregister rigid bodies.
        /// </summary>
        private List<GameObject> _trafficVehicles = new List<GameObject>();
        /// <summary>
        /// Number of vehicles requested from the factory; OnVehicleCreated compares the pool size
        /// against it to tell when the last one has arrived.
        /// </summary>
        private int _totalcars = 0;
        /// <summary>
        /// Per-type vehicle count, rebuilt by CalculateTotalCars and read by CreateTrafficVehicles.
        /// </summary>
        private Dictionary<TrafficVehicleInfo.Id, int> _maxVehiclePerType;

        private GameObject _spawnedEntitiesContainer;
        private JALTALORTrafficSpawner _trafficSpawner;
        private GameObject _carsContainer;

        /// <summary>
        /// Backing value for TrafficIntensity; only that property's setter writes it.
        /// </summary>
        private float _trafficIntensity;

        private TrafficSetting _trafficSetting;
        private BasicScenerySetting _scenerySetting;

        #region IService

        public string ServiceName { get; }

        public bool IsServiceReady { get; private set; }

        public event ServiceReady OnServiceReady;

        public event Patterns.ServiceInitializationFailed OnServiceFailed;

        #endregion

        #region ISceneService

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            string scenery;
            // When the exercise names a scenario, its entry in the parameter database decides
            // whether traffic is set up; First throws if no SCENARIO value matches. Without a
            // SCENARIO parameter the method continues as if traffic were enabled.
            if(_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scenery))
            {
                ExerciseParamValue scenarioValue      = _configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(scenery));
                // Any HasTraffic text other than "1" counts as no traffic. The service then
                // reports ready without creating the spawner, so TrafficSpawner stays null.
                bool            hasTraffic = scenarioValue.HasTraffic.Equals("1");
                if (!hasTraffic)
                {
                    IsServiceReady = true;
                    OnServiceReady?.Invoke(this);
    
                    return;
                }
            }
            
            _trafficSetting = _configuration.GetSetting<TrafficSetting>();
            _scenerySetting = _configuration.GetSetting<BasicScenerySetting>();
    
            _trafficSpawner = new GameObject("TrafficSpawner").AddComponent<JALTALORTrafficSpawner>();
    
            // Reading TsMainManager here also fills the cached manager that LocalizeSpeeds uses
            // later.
            _trafficSpawner.manager = this.TsMainManager;
            
            _trafficSpawner.SetSettings(_trafficSetting, _scenerySetting);
            
            // Reads BasicScenerySetting again, for the position where unused cars are kept.
            _trafficSpawner.unusedCarsPosition = _configuration.GetSetting<BasicScenerySetting>().unusedAssetsPosition;
            _trafficSpawner.Container          = _container;
            
            _spawnedEntitiesContainer          = new GameObject("SpawnedEntitiesContainer");
    
            _spawnedEntitiesContainer.transform.position = new Vector3(5000, 5000, 5000);
    
            // Replay mode skips attaching the trigger collider and the spawner to the main
            // vehicle.
            if (!simMode.IsReplayMode())
                SetVehicleComponents();
            
            // Pre-building runs only in simulation mode with a non-zero Amount. On that path the
            // spawner is initialized from OnVehicleCreated, or from CreateTrafficVehicles when
            // nothing is requested. Otherwise it is initialized right away with the still empty
            // pool.
            if (simMode.IsSimulationMode() && _trafficSpawner.Amount!=0)
            {
                CreateTrafficVehicles();
                // Runs after the pool sizes were computed, so this scaling changes the spawner's
                // Amount but not how many vehicles were requested.
                SetTrafficIntensity();
            }
            else
                InitSpawner();
    
            // Runs on both branches, after TsMainManager has been read above.
            LocalizeSpeeds();
    
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }
    
        /// <summary>
        /// Removes the handler added by the Inject method.
        /// </summary>
        public void FinalizeInScene() { _vehicleService.OnCompletedSpawn -= OnCompletedVehicleSpawned; }

        /// <summary>
        /// Undoes the RegisterDynamicRigidBody calls made in OnVehicleCreated. Vehicles without a
        /// RigidBody in their hierarchy are skipped.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            for (int i = 0; i < _trafficVehicles.Count; i++)
            {
                AGXUnity.RigidBody rigidBody = _trafficVehicles[i].GetComponentInChildren<AGXUnity.RigidBody>();
                if (rigidBody!=null)
                {
                    _collisionsService.DesregisterDynamicRigidBody(rigidBody);
                }
            }

            // No event is raised when the service stops being ready.
            IsServiceReady = false;
        }

        #endregion

        public event Action OnFillBusStops;

        public event Action OnReleaseBusStops;

        public event Action OnBusStopEnter;

        public event Action OnBusStopExit;

        public void FillAllBusStops() { }
        
        public void ReleaseAllBusStops() {  }
        
        public void BusStopReady() { }

        public event Action OnTrafficCleared;

        public event Action OnCrossingEntityCleared;

        public bool TrafficIntensityLocked { get; set; }

        public float TrafficIntensity
        {
            get { return _trafficIntensity; }
            // Stores the value and applies it. SetTrafficIntensity clamps it only when computing
            // the spawner's Amount, so the stored and reported value stays unclamped.
            set { SetTrafficIntensity(_trafficIntensity = value); }
        }

        public void ClearTraffic()
        {
            // _trafficSpawner is never created if InitializeInScene returned early for a scenario
            // without traffic.
            if (_trafficSpawner != null)
                _trafficSpawner.RemoveAllCars();

            // Raised even when there was no spawner to clear.
            OnTrafficCleared?.Invoke();
        }

        public void ClearCrossingEntities() { }

        /// <summary>
        /// A fixed value, independent of the user's lane.
        /// </summary>
        public float GetUserLaneSpeed() { return 100f; }

        public event Action<TCrossingEntityType> OnCrossingEntitySpawned;

        public event Action OnSpawnAccident;

        public event Action OnSpawnBrokenCar;

        public event Action<TVehicleType> OnVehicledSpawned;

        public event Action<float> OnTrafficIntensityChanged;

        public event Action OnVehicleOvertakingSpawned;

        public event Action OnTrafficJamCreated;

        public void SpawnAccidentByDifficulty(TDifficulty diff) {}

        public void SpawnBrokenCarByDifficulty(TDifficulty diff) { }

        public void SpawnAccidentByDistance(float distance) { }

        public void SpawnBrokenCarByDistance(float distance) { }

        /// <summary>
        /// Returns Vector3.back and the identity rotation whatever distance is passed.
        /// </summary>
        public void GetPositionRelativeToUserVehicle(float distance, out Vector3? position, out Quaternion? rotation) {position = Vector3.back; rotation = Quaternion.identity;}

        public void SpawnVehicleByDistance(TVehicleType vType = TVehicleType.car, float distance = 10f) { }

        public bool SpawnVehicleByTime(TVehicleType vType = TVehicleType.car, float time = 5f) { return false; }

        public void SpawnCrossingEntityByDistance(TCrossingEntityType cType = TCrossingEntityType.pedestrian, float distance = 50) { }

        public void SpawnCrossingEntityByDifficulty(TCrossingEntityType cType = TCrossingEntityType.pedestrian, TDifficulty diff = TDifficulty.Easy) { }

        public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, int laneindex) { }

        public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, int laneindex, out TSTrafficAI entity) { entity = null; }

        public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, Vector3 pos, Quaternion rot, int laneIndex, int pointIndex, out TSTrafficAI entity) { throw new NotImplementedException();}

        public IEnumerator<float> SpawnTrafficEntity(TrafficVehicleInfo.Id trafficentityType, int laneindex, CoroutineResult<TSTrafficAI> output) { throw new NotImplementedException(); }
        
        public IEnumerator<float> SpawnTrafficEntity(TrafficVehicleInfo.Id trafficentityType, Vector3 pos, Quaternion rot, int laneindex, int pointIndex,  CoroutineResult<TSTrafficAI> output) { throw new NotImplementedException(); }

        public void ReleaseTrafficEntity(TSTrafficAI entity) { throw new NotImplementedException(); }

        public void SpawnTrainInLevelCrossing() {}

        public void SpawnVehicleForOvertaking(float obstacleDistance) { throw new NotImplementedException(); }

        public void SpawnSlowVehicle(float obstacleDistance) { throw new NotImplementedException(); }

        public void CreateTrafficJam() { throw new NotImplementedException(); }

        public JALTALORTrafficSpawner TrafficSpawner
        {
            get => _trafficSpawner;
        }

        public TSMainManager TsMainManager
        {
            get
            {
                // Unity's bool test on objects treats a destroyed manager as missing, so in that
                // case the scene is searched again.
                if (_trafficNetworkManager)
                    return _trafficNetworkManager;

                // Caches and returns the first manager found; yields null when the scene has none.
                foreach (TSMainManager item in FindObjectsOfType<TSMainManager>())
                {
                    return _trafficNetworkManager = item;
                }

                return null;
            }
        }

        public ITrafficVehicleFactoryService FactoryService { get; set; }


        public TSLaneConnector GetConnectorBetweenLanes(TSLaneInfo originLane, TSLaneInfo endLane)
        {
            return null;
        }

        public event Action<TSLaneInfo> OnUserLaneChange;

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

        public event Action<TArmyExplosionEvents> OnArmyExplosionSpawned;
        
        public event Action OnSpawnBarricade;
        public event Action OnSpawnAmbush;
 
        public LaneInfo CurrentLaneInfo()
        {
            return null;
        }

        public void SpawnTrafficEntity(TSTrafficAI vehicleAi, int laneindex) { }

        public IEnumerator Reboot() { throw new NotImplementedException(); }

        /// <summary>
        /// Hands the current vehicle pool to the spawner. It is reached right away with an empty
        /// pool, from OnVehicleCreated when the last pooled vehicle arrives, or from
        /// CreateTrafficVehicles when no vehicles were requested.
        /// </summary>
        private void InitSpawner()
        {
            _trafficSpawner.initializeOnStart = false;

            _trafficSpawner.InitializeMe(_trafficVehicles);
        }

        /// <summary>
        /// Gives the main vehicle a trigger BoxCollider sized around its AGX boxes, and attaches
        /// the traffic spawner to it. Uses _trafficSpawner, so it must run after the spawner
        /// exists. Virtual, so a subclass can replace this setup.
        /// </summary>
        protected virtual void SetVehicleComponents()
        {
            EncapsulateColliderUtility encapsulateColliderUtility = _encapsuleColliderFactory.Create();
            encapsulateColliderUtility.gameObject.transform.position = Vector3.zero;
            encapsulateColliderUtility.gameObject.transform.rotation = Quaternion.identity;
            
            _vehicleService.MainVehicle.AddChild(encapsulateColliderUtility.transform);

            AlgoryxInternalInterfaces vehicleform = _vehicleService.MainVehicle.GetComponentInVehicle<AlgoryxInternalInterfaces>();
            Quaternion rot = vehicleform.transform.rotation;
            // Bounds.Encapsulate works on world axes, so the vehicle is turned to identity while
            // its boxes are measured; the result then fits the vehicle's own axes rather than a
            // rotated footprint.
            vehicleform.transform.rotation = Quaternion.identity;
            AddChildBoundsColliderAGX(vehicleform.gameObject, true, encapsulateColliderUtility.gameObject);
            vehicleform.transform.rotation = rot;
            
            // Turns the holder to the restored vehicle rotation, so the collider measured in the
            // unrotated pose lines up with the vehicle.
            encapsulateColliderUtility.gameObject.transform.rotation = vehicleform.transform.rotation;
            
            _trafficSpawner.transform.position = Vector3.zero;
            _vehicleService.MainVehicle.AddChild(_trafficSpawner.transform);
        }

        /// <summary>
        /// Builds one axis-aligned box around all non-sensor AGX Box shapes under physicGameObject
        /// and adds it to holder as a BoxCollider.
        /// </summary>
        private void AddChildBoundsColliderAGX(GameObject physicGameObject, bool isTrigger, GameObject holder)
        {
            AGXUnity.Collide.Box[] boxes = physicGameObject.GetComponentsInChildren<AGXUnity.Collide.Box>();
            Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
            // Starting from a zero-size box at the object's position keeps that point inside the
            // result. With no boxes, the collider has zero size.
            bounds.center = physicGameObject.transform.position;
            bounds.size = Vector3.zero;
            foreach (AGXUnity.Collide.Box box in boxes)
            {
                // Each box contributes a block centered on its transform with full extents; for
                // example, HalfExtents (1, 0.5, 2) gives size (2, 1, 4). The box's own rotation
                // and scale are not applied.
                if (!box.IsSensor) bounds.Encapsulate(new Bounds(box.gameObject.transform.position, box.HalfExtents * 2));
            }

            BoxCollider boxCollider = holder.AddComponent<BoxCollider>();
            // The center is converted to the local space of the holder, which carries the collider.
            boxCollider.center = holder.transform.InverseTransformPoint(bounds.center);
            // The size is assigned in world units, with no conversion to the holder's scale.
            boxCollider.size = bounds.size;
            boxCollider.isTrigger = isTrigger;
        }

        /// <summary>
        /// Zenject runs [Inject] methods after field injection, so _vehicleService is already set
        /// here; FinalizeInScene removes this subscription.
        /// </summary>
        [Inject]
        private void Inject()
        {
             _vehicleService.OnCompletedSpawn += OnCompletedVehicleSpawned;
        }
        
        private void OnCompletedVehicleSpawned() { }
        

        /// <summary>
        /// Applies an intensity to the spawner and records it. Nothing happens when the exercise
        /// has no SCENARIO parameter.
        /// </summary>
        private void SetTrafficIntensity(float intensity)
        {
            string scenario;
            if(_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scenario))
            {
                ExerciseParamValue scenarioValue = _configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(scenario));
                
                // Scales totalAmountOfCars by the intensity clamped to 0..1: 40 cars at 0.25 gives
                // 10, and at 1.5 gives 40. A scenario without traffic gets 0, and a missing
                // spawner is left alone.
                if (_trafficSpawner != null)
                    _trafficSpawner.Amount = scenarioValue.HasTraffic.Equals("1") ? Mathf.RoundToInt(_trafficSpawner.totalAmountOfCars * Mathf.Clamp(intensity, 0f, 1f)) : 0;

                // Below 0.1 the traffic already on the road is also cleared, on top of the reduced
                // Amount.
                if (intensity < 0.1f)
                    ClearTraffic();

                if (OnTrafficIntensityChanged != null)
                {
                    OnTrafficIntensityChanged(intensity);
                }
                
                // Written back with two decimals into the modified exercise parameters.
                _contextService.ModifiedExerciseParameteres["TRAFFIC_INTENSITY"] = intensity.ToString("0.00");
            }
        }

        /// <summary>
        /// Multiplies the spawner's current Amount by the exercise's TRAFFIC_INTENSITY text, which
        /// is parsed with the invariant culture. For example, Amount 20 and "0.5" give 10. Runs
        /// only when both TRAFFIC_INTENSITY and SCENARIO are present. Text that does not parse
        /// makes Single.Parse throw, and each call scales the current Amount again.
        /// </summary>
        private void SetTrafficIntensity()
        {
            string modifTrafficIntensity;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("TRAFFIC_INTENSITY", out modifTrafficIntensity))
            {
                string scenario;
                if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scenario))
                    _trafficSpawner.Amount = Mathf.RoundToInt(_trafficSpawner.Amount * Single.Parse(modifTrafficIntensity, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Requests the vehicle pool from the factory; each created vehicle comes back through
        /// OnVehicleCreated.
        /// </summary>
        private void CreateTrafficVehicles()
        {
            _carsContainer = new GameObject("TrafficCarsContainer");
            _totalcars = CalculateTotalCars();
            if (_totalcars == 0)
                InitSpawner();

            for (int i = 0; i < _trafficSetting.VehiclesIds.Count; i++)
            {
                int maxVehicles;
                _maxVehiclePerType.TryGetValue(_trafficSetting.VehiclesIds[i].Id, out maxVehicles);

                for (int j= 0; j< maxVehicles; j++)
                { 
                   _trafficVehicleFactoryService.Create(_trafficSetting.VehiclesIds[i].Id, OnVehicleCreated);
                }  
            }
        }

        /// <summary>
        /// Splits the spawner's Amount by each vehicle type's Proportion percentage, rounding down.
        /// Amount 20 with 50, 30 and 20 gives 10, 6 and 4; with 33, 33 and 34 it gives 6, 6 and 6,
        /// so the total can fall short of Amount. Ids must be distinct, since Dictionary.Add throws
        /// on a repeated key.
        /// </summary>
        private int CalculateTotalCars()
        {
            _maxVehiclePerType = new Dictionary<TrafficVehicleInfo.Id, int>();
            int total = 0;

            for (int i = 0; i < _trafficSetting.VehiclesIds.Count; i++)
            {
                int maxVehicles = Mathf.FloorToInt(_trafficSpawner.Amount * _trafficSetting.VehiclesIds[i].Proportion / 100f);
                _maxVehiclePerType.Add(_trafficSetting.VehiclesIds[i].Id, maxVehicles);
                total += maxVehicles;
            }
            
            return total;
        }

        private void OnVehicleCreated(GameObject vehicle)
        {
            // Pooled vehicles start inactive, grouped under the cars container, until the spawner
            // uses them.
            vehicle.SetActive(false);
            vehicle.transform.parent = _carsContainer.transform;

            _trafficVehicles.Add(vehicle);
            
            TrafficParticleEmmiter tParticleEmmiter = vehicle.GetComponentInChildren<TrafficParticleEmmiter>();
            if (tParticleEmmiter != null)
                tParticleEmmiter.Initialize();

            // OnExerciseEndInScene undoes this registration.
            _collisionsService.RegisterDynamicRigidBody(vehicle.GetComponentInChildren<AGXUnity.RigidBody>(), vehicle.GetComponentInChildren<MultiTag>());

            // Only exact equality triggers InitSpawner, so it runs once, when the last requested
            // vehicle arrives. If _totalcars is 0, no callback arrives, so CreateTrafficVehicles
            // initializes the spawner itself.
            if (_totalcars == _trafficVehicles.Count)
            {
                InitSpawner();
            }
        }

        /// <summary>
        /// Fills each lane's localizedMaxSpeed from its maxSpeed truncated to an integer. When a
        /// TrafficSpeedsSetting exists, a lane whose truncated maxSpeed equals an entry's id takes
        /// that entry's speed instead; an entry with id 50 and speed 30 turns a lane with maxSpeed
        /// 50.7 into 30.
        /// </summary>
        private void LocalizeSpeeds()
        {
            TrafficSpeedsSetting setting = _configuration.GetSetting<TrafficSpeedsSetting>();
            if (ObjectUtil.IsNull(setting))
            {
                for (int i = 0; i < _trafficNetworkManager.lanes.Length; i++)
                    _trafficNetworkManager.lanes[i].localizedMaxSpeed = (int)_trafficNetworkManager.lanes[i].maxSpeed;
            }
            else
            {
                Dictionary<int, int> defaultSpeeds = new Dictionary<int, int>();

                foreach (var data in setting.speeds)
                {
                    {
                        // Repeated ids in the setting make Dictionary.Add throw.
                        defaultSpeeds.Add(data.id, data.speed);
                    }
                }

                for (int i = 0; i < _trafficNetworkManager.lanes.Length; i++)
                {
                    if (defaultSpeeds.ContainsKey((int)_trafficNetworkManager.lanes[i].maxSpeed))
                        _trafficNetworkManager.lanes[i].localizedMaxSpeed = defaultSpeeds[(int)_trafficNetworkManager.lanes[i].maxSpeed];
                    else
                        _trafficNetworkManager.lanes[i].localizedMaxSpeed = (int)_trafficNetworkManager.lanes[i].maxSpeed;
                }
            }

        }

        public void SpawnVehicleByDistance(TrafficVehicleInfo.Id vehicleId, float distance= 10, bool isEmergencyCar= false)
        {
        }
        
        public void SpawnBarricadeByDifficulty(TDifficulty diff)
        {
        }
        
        public void SpawnAmbushByDifficulty(TDifficulty diff)
        {
        }

        public void ArmyExplosionEvents(TArmyExplosionEvents cEvent = TArmyExplosionEvents.suspiciousVehicle, TDifficulty diff = TDifficulty.Easy)
        {
            
        }

        public void SpawnArmyExplosionEventByDifficulty(TArmyExplosionEvents cEvent = TArmyExplosionEvents.suspiciousVehicle, TDifficulty diff = TDifficulty.Easy)
        {
            
        }

        public bool GetOppDirLane()
        {
            return false;
        }
    }
}
