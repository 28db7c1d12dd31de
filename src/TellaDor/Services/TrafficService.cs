/*
 * Runs the AI traffic around the user's vehicle in a scene. Depending on the simulator mode, it
 * either only sets up traffic lights, or it also asks factories for traffic, emergency, crossing,
 * special and army objects. Those objects are parked in hidden containers, and the service reports
 * ready once each registered group's callbacks have arrived. Scenario events are placed by walking
 * TSMainManager lane point chains from the player finder's lane and point. Several spawn paths
 * pass their target through the shared _targetposition, _targetrotation, _laneindex and
 * _pointindex fields. Traffic-light state flows from the simulation instance to the server, which
 * relays it to requesting clients.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Graphics;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using VehicleFactory;
using VehiclePhysics;
using Zenject;
using TellaDor.Services.Network.Messages;
using TellaDor.SimulatorModes;
using Debug = UnityEngine.Debug;

namespace TellaDor.Services
{
	public partial class TrafficService : MonoService, ITrafficService, ISceneService, IService, IRebootable
	{
		#region Traffic Lights Net

		[Inject] INetworkMessageService netService;
		/// <summary>
		/// Id returned when the client handler for TRAFFICLIGHT_INFO is registered, kept so
		/// NetDispose can unregister that same handler.
		/// </summary>
		NetworkMessageID trafficLightMessageId;
		/// <summary>
		/// Connections that sent TRAFFICLIGHT_REQUEST; the server relays light state only to these,
		/// filtered by what NetworkServer still lists.
		/// </summary>
		private List<NetworkConnection> connections = new List<NetworkConnection>();
		
		private void NetInitialize ()
		{
			NetTrafficLightsInit();
		}
		
		public void NetDispose()
		{
			// StopAllCoroutines stops every coroutine started on this component, not only
			// SyncLights: FindVehicleBehind and a still running WaitForBridges stop too.
			StopAllCoroutines();
			netService.UnRegisterClientMessageHandler(trafficLightMessageId);
		}
		private void SendError(NetError netError) {
			netService.ClientSendErrorMessage(netError);
		}
		
		/// <summary>
		/// Used on instances that are not in simulation mode: local light logic and meshes are
		/// switched off so light state comes only from network messages, then the server is asked
		/// to start relaying.
		/// </summary>
		private void InitClientSide()
		{
			foreach (var light in _trafficLightList)
			{
				// Desactivar logica y mallas visuales del stk
				light.DisableTrafficLight();
			}
			// Mandar mensaje al server para que envie info actual
			netService.ClientSendMessageToServer(NetMessageType.TRAFFICLIGHT_REQUEST);
		}
		
		private void NetTrafficLightsInit()
		{
			//This is the message for sinc the light between the simulation and the students
			trafficLightMessageId = netService.RegisterClientMessageHandler<TrafficLightNetMessage>(NetMessageType.TRAFFICLIGHT_INFO, SetTrafficLight);
			// Server side: a request registers the sender for relays, and an info message arriving
			// from the simulation instance is forwarded to every registered, still connected
			// client.
			netService.RegisterServerMessageHandler(NetMessageType.TRAFFICLIGHT_REQUEST, AddToRequest);
			netService.RegisterServerMessageHandler(NetMessageType.TRAFFICLIGHT_INFO, BroadcastTrafficLight);
			// The simulation instance is the source of light state and pushes it; any other mode
			// becomes a receiver.
			if(simMode.IsSimulationMode()) StartCoroutine(SyncLights());
			else InitClientSide();
		}
		
		/// <summary>
		/// Endless loop: every 0.1 s, once the service is ready, sends the state of each light that
		/// has a green light object, yielding a frame after every counter lights so one round of
		/// sends is spread over several frames.
		/// </summary>
		IEnumerator SyncLights()
		{
			var wait = new WaitForSeconds(0.1f);
			// Roughly a fifth of the lights per frame. For example, 50 lights give counter 10, so
			// the loop yields after the 10th, 20th, 30th light and so on; Convert.ToInt32 rounds,
			// so 12 lights give 2.4 and counter 2.
			var counter = Convert.ToInt32(_trafficLightList.Length * 0.2f);

			// A single message object is refilled for each light just before it is sent.
			var trafficLightMessage = new TrafficLightNetMessage();
			while (true)
			{
				// Before readiness nothing is sent, but the loop keeps waking every 0.1 s to check
				// again.
				if (IsServiceReady)
				{
					int count = 0;
					for (int i = 0; i < _trafficLightList.Length; i++)
					{
						if (ObjectUtil.IsNotNull(_trafficLightList[i].greenLight))
						{
							trafficLightMessage.trafficLightId = _trafficLightList[i]._id;
							trafficLightMessage.lightOn = _trafficLightList[i].LightOn();
							// Timer and barrier rotation are truncated to whole numbers because
							// the message carries them as int.
							trafficLightMessage.timer = (int)_trafficLightList[i].currentTime;
							trafficLightMessage.rotX = (int)_trafficLightList[i].barrier.transform.localRotation.eulerAngles.x;

							netService.ClientSendMessageToServer(NetMessageType.TRAFFICLIGHT_INFO, trafficLightMessage);
							
							if (MathUtils.IsMultipleOf(++count, counter)) {
								// Lo repartimos en varios frames
								yield return null;
							}
						}
					}
				}
				yield return wait;
			}
		}

		private void AddToRequest(NetworkMessage netmsg)
		{
			// A client that requests twice is stored twice; the Intersect in BroadcastTrafficLight
			// yields distinct elements, so it still gets one copy per message.
			connections.Add(netmsg.conn);
		}

		private void BroadcastTrafficLight(NetworkMessage netmsg)
		{
			TrafficLightNetMessage trafficLightMessage = netmsg.ReadMessage<TrafficLightNetMessage>();
			// Deferred query that keeps only requesters still present in
			// NetworkServer.connections; Count and ElementAt below evaluate it again on every loop
			// step.
			var connectionsConnected =
				connections.Intersect(NetworkServer.connections);

			for (int i = 0; i < connectionsConnected.Count(); i++)
			{
				if(connectionsConnected.ElementAt(i).isConnected == false) continue;
				
				netService.ServerSendMessageToClient(connectionsConnected.ElementAt(i), NetMessageType.TRAFFICLIGHT_INFO, trafficLightMessage);
			}
		}

		private void SetTrafficLight(BaseNetMessage netmsg)
		{
			// The handler was registered for TrafficLightNetMessage, so the cast is expected to
			// succeed.
			TrafficLightNetMessage trafficLightMessage = netmsg as TrafficLightNetMessage;
			// lightOn travels as an int and is cast back to TSTrafficLight.LightType before being
			// applied.
			ApplyLight(trafficLightMessage.trafficLightId, (TSTrafficLight.LightType)trafficLightMessage.lightOn, trafficLightMessage.timer, trafficLightMessage.rotX);
		}
		private void ApplyLight(int trafficLightId, TSTrafficLight.LightType lightOn, int timer, int rotX)
		{		
			// An id that matches no light leaves trafficLight null, and the call on the next line
			// then throws NullReferenceException.
			var trafficLight = _trafficLightList.FirstOrDefault(tl => tl._id == trafficLightId);
			trafficLight.SetTrafficLightOn(lightOn, timer, rotX);
		}
		#endregion

		#region Fields
		
		/// <summary>
		/// Both are created in SetVehicleComponents rather than injected, and the reserve points
		/// component is read from the finder's GameObject.
		/// </summary>
		protected JALTALORTrafficPlayerFinder _playerFinder;
		protected JALTALORPlayerReservePoints _playerReservePoints;
		
		[Inject]
		protected IVehicleService _vehicleService;
		[Inject]
		private IGlobalSceneryService _globalSceneryService;
		[Inject]
		private ITrafficVehicleFactoryService _trafficVehicleFactoryService;
		[Inject]
		private DiContainer _container;
		[Inject]
		protected ColliderFactory _encapsuleColliderFactory;
		[Inject]
		protected PlayerFinderFactory _playerFinderFactory;
		
		[Inject]
		private IGameObjectCreationService _gameObjectCreationService;
		[Inject]
		private IContextService _contextService;
		[Inject]
		ISimulatorModes simMode;
		[Inject]
		private IInputService _inputService;
		[Inject]
		private IConfiguration _configuration;
		[Inject]
		private ICoroutineService coroutineService;
		[Inject]
		private ILocalizationService _localizationService;
		private DeformableSurfaceTraffic _deformableSurfaceTraffic;
		/// <summary>
		/// Prefix for the destroy count logged in FinalizeInScene.
		/// </summary>
		private static readonly string logTag = "TrafficService";

		private TSMainManager _tsMainManager;

		/// <summary>
		/// Replacing the finder here does not move the event subscriptions made in
		/// SetVehicleComponents; OnDestroy unsubscribes from whichever finder is stored at that
		/// time.
		/// </summary>
		public JALTALORTrafficPlayerFinder PlayerFinder
		{
			get { return _playerFinder; }
			set { _playerFinder = value; }
		}
        
		private float _trafficIntensity;

		public float TrafficIntensity
		{
			get { return _trafficIntensity; }
			// The value is stored before SetTrafficIntensity runs, so the property changes even
			// when that call is rejected because the intensity is locked.
			set { SetTrafficIntensity(_trafficIntensity = value); }
		}

		/// <summary>
		/// Pooled traffic cars created at initialization; handed to the spawner in
		/// FinishInitialization and destroyed in FinalizeInScene.
		/// </summary>
		private List<GameObject> _trafficVehicles = new List<GameObject>();
		/// <summary>
		/// Emergency vehicles grouped by vehicle id, filled by OnEmergencyVehicleCreated and looked
		/// up by SpawnVehicleByDistance.
		/// </summary>
		private Dictionary<TrafficVehicleInfo.Id, List<GameObject>> _emergencyVehicles =
			new Dictionary<TrafficVehicleInfo.Id, List<GameObject>>();
		
		private GameObject _carsContainer;
		private GameObject _emergencyContainer;
		private GameObject _spawnedEntitiesContainer;
		private GameObject _armyExplosionsContainer;
		
		/// <summary>
		/// Per-type counts built by CalculateTrafficCars, which must run before
		/// CreateTrafficVehicles reads them.
		/// </summary>
		private Dictionary<TrafficVehicleInfo.Id, int> _maxVehiclePerType;

		/// <summary>
		/// Target lane and point shared between the position search methods and the spawn callbacks
		/// that read them later (OnEmergencySpawn, OnSlowVehicleSpawn, EnableOvertakingVehicle,
		/// EnableJamVehicle).
		/// </summary>
		private int? _pointindex;
		private int? _laneindex;
		/// <summary>
		/// Dynamics of the vehicle last reported by OnVehicleReady; CalculateVehicleLength measures
		/// from the main vehicle to it.
		/// </summary>
		private IVehicle _lastVehicleQuery;
		
		/// <summary>
		/// One instance, updated in place by the lane handlers and returned by CurrentLaneInfo, so
		/// any holder of the reference sees later lane changes.
		/// </summary>
		private LaneInfo _currentLaneInfo = new LaneInfo();
		
		/// <summary>
		/// Used two ways: as the largest player-finder distance to its point that still allows a
		/// spawn, and as the shortest destination lane length accepted by the six-argument
		/// GetPositionAndRotationInFrontOf.
		/// </summary>
		private float _spawnDistanceMargin = 36;
		public VehicleFactory.ITrafficVehicleFactoryService FactoryService
		{
			get { return _trafficVehicleFactoryService; }
			set { _trafficVehicleFactoryService = value; }
		}
		
		private bool _trafficIntensityLocked;
		public bool TrafficIntensityLocked
		{
			get { return _trafficIntensityLocked; }
			set { _trafficIntensityLocked = value; }
		}

		private TrafficSetting _trafficSetting;
		
		private SceneryService.BasicScenerySetting _basicScenerySetting;
		
		/// <summary>
		/// Filled by InitializeLightsManager and read by SyncLights, ApplyLight and
		/// UpdateStateTrafficLights; nulled in FinalizeInScene.
		/// </summary>
		private LogicTrafficLight[] _trafficLightList;

		private LevelCrossingDescriptor[] _levelCrossings;
		
		/// <summary>
		/// Trains spawned since the last unlock; UnlockTrainEvent deactivates and clears them.
		/// </summary>
		private List<GameObject> _trains = new List<GameObject>();
		
		/// <summary>
		/// Level-crossing lanes that already received a train, so the next train goes to another
		/// crossing.
		/// </summary>
		private List<int> _lanesWithTrains = new List<int>();
		
		/// <summary>
		/// True from the first train spawn until UnlockTrainEvent, and blocks
		/// SpawnTrainInLevelCrossing in that time.
		/// </summary>
		private bool _lockTrain = false;
		
		/// <summary>
		/// Train whose dead-end event triggers the unlock.
		/// </summary>
		private JALTALORTrafficAI _trainEndLane;

		public TSMainManager TsMainManager
		{
			get
			{
				// Unity's ! operator is true for null and destroyed objects. The Select lambda
				// writes the field as FirstOrDefault pulls the first element, so the first manager
				// found is cached. When none exists, null is returned and the search runs again on
				// the next read.
				return !_tsMainManager
					? GameObject.FindObjectsOfType<TSMainManager>()
						.Select(tsMainManager => _tsMainManager = tsMainManager)
						.FirstOrDefault()
					: _tsMainManager;
			}
		}

		/// <summary>
		/// Inactive container parked at unusedAssetsPosition that holds idle crossing entities and
		/// special entities until they are spawned.
		/// </summary>
		private GameObject _entitiesPool;
		
		private List<GameObject> _crossingEntities = new List<GameObject>();

		private GameObject _crash;
		private GameObject _brokenCar;
		private GameObject _overtakingVehicle;
		private List<GameObject> _jamVehicles = new List<GameObject>();
		private List<GameObject> _armyExplosionEvents = new List<GameObject>();

		private GameObject _barricade;
		private GameObject _ambush;
		public JALTALORTrafficSpawner TrafficSpawner { get; set; }

		/// <summary>
		/// Number of vehicles placed by PopulateLane; CoroutineSpawn activates that many entries of
		/// _jamVehicles, counting down from the last one.
		/// </summary>
		private int jamVehicleCount;

		/// <summary>
		/// Per-id pools for the coroutine overloads of SpawnTrafficEntity; ReleaseTrafficEntity
		/// parks pooled vehicles instead of removing them from the spawner.
		/// </summary>
		private Dictionary<TrafficVehicleInfo.Id, List<TSTrafficAI>> runtimePool =
			new Dictionary<TrafficVehicleInfo.Id, List<TSTrafficAI>>();

		/// <summary>
		/// Lanes already filled in the current PopulateLane run, so linked lanes are not visited
		/// twice.
		/// </summary>
		private List<int> populatedLanes = new List<int>();
		
		/// <summary>
		/// Keys of _trafficComponentsReady, one per group of objects created asynchronously at
		/// initialization.
		/// </summary>
		private enum TrafficComponentType
		{
			Traffic,
			Emergency,
			CrossingEntities,
			SpecialEntities,
			ArmyExplosionEvents,
			ArmyObstacles
		}
		
		/// <summary>
		/// TotalElements is the expected count, fixed when the group is registered. IsReady is set
		/// by the creation callbacks once the arrivals reach it, or at construction when zero
		/// objects are expected.
		/// </summary>
		private class TrafficComponentReady
		{
			public bool IsReady;
			public readonly int TotalElements;   

			public TrafficComponentReady(bool isReady, int totalElements)
			{
				IsReady = isReady;
				TotalElements = totalElements;
			}
		}

		public class ColliderFactory : Factory<EncapsulateColliderUtility>
		{
		}

		public class PlayerFinderFactory : Factory<JALTALORTrafficPlayerFinder>
		{
		}

		/// <summary>
		/// Only groups whose Create method registers an entry are waited on; with no entries,
		/// WaitForBridges finishes after its first frame.
		/// </summary>
		private Dictionary<TrafficComponentType, TrafficComponentReady> _trafficComponentsReady =
			new Dictionary<TrafficComponentType, TrafficComponentReady>();
		
		#endregion

		#region Events

		public override event ServiceReady OnServiceReady;
		public override event ServiceInitializationFailed OnServiceFailed;
		public event Action OnSpawnBrokenCar;
		public event Action<TVehicleType> OnVehicledSpawned;
		public event Action<float> OnTrafficIntensityChanged;
		public event Action OnTrafficCleared;
		public event Action OnCrossingEntityCleared;
		public event Action<TCrossingEntityType> OnCrossingEntitySpawned;

		public event Action OnSpawnAccident;
		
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
		public event Action OnVehicleOvertakingSpawned;
		public event Action OnTrafficJamCreated;

		public event Action<TArmyExplosionEvents> OnArmyExplosionSpawned;

		public event Action OnSpawnBarricade;

		public event Action OnSpawnAmbush;
		#endregion

		#region Overrides


		/// <summary>
		/// Initializes m trafic entitly system.
		/// </summary>
		/// <param name="exerciseConfiguration">Exercise configuration.</param>
		public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
		{
			// A scenario without traffic lanes becomes ready at once, with no objects created and
			// no network handlers registered.
			if(!HasTrafficLanes())
			{
				IsServiceReady = true;
				OnServiceReady?.Invoke(this);
				return;
			}
			// Replay only initializes the light components, with no networking.
			if (simMode.IsReplayMode())
			{
				InitializeLightsManager();
				
				IsServiceReady = true;
				OnServiceReady?.Invoke(this);
			}
			else if (simMode.IsInstructorMode())
			{
				// NetInitialize chooses the receiving client side unless simMode reports
				// simulation mode, so here lights follow the network.
				InitializeLightsManager();
				NetInitialize();
				IsServiceReady = true;
				OnServiceReady?.Invoke(this);
			}
			else
				InitializeSimulationMode();
		}

		private void InitializeSimulationMode()
		{
			// Both settings must be read before the spawner is configured, because SetSettings
			// receives them.
			_trafficSetting = _configuration.GetSetting<TrafficSetting>();
			_basicScenerySetting = _configuration.GetSetting<SceneryService.BasicScenerySetting>();
                
			TrafficSpawner = new GameObject("TrafficSpawner").AddComponent<JALTALORTrafficSpawner>();
			TrafficSpawner.manager = TsMainManager;
			TrafficSpawner.SetSettings(_trafficSetting, _basicScenerySetting);
			TrafficSpawner.Container = _container;
			
			// Cars are created only when the scenario flag allows traffic and the spawner amount
			// is non-zero. Because SetTrafficIntensity runs after CreateTrafficVehicles, the
			// number of cars created comes from TrafficSpawner.Amount before the exercise
			// intensity rescales it.
			if (ScenaryHasTraffic() && TrafficSpawner.Amount != 0)
			{
				CreateTrafficVehicles();
				SetTrafficIntensity();
			}

			CreateEmergencyVehicles();
			bool hasCrossingEntities;
			// The field keeps the result for SpawnCrossingEntityByDifficulty, which returns early
			// when it is false.
			this.hasCrossingEntities = hasCrossingEntities = HasCrossingEntities();
			if (hasCrossingEntities) CreateCrossingEntities();

			// CreateCrossingEntities already builds the pool; otherwise it is built here, since
			// the special-entity callbacks parent their objects to it.
			if (_entitiesPool == null)
				CreateEntitiesPool();
			this.CreateSpecialEntities();

			bool hasArmyEvents;
			// Stored in the field so the army spawn methods can return early when the product has
			// no army events.
			this.hasArmyEvents = hasArmyEvents = this.HasArmyEvents();
			if (hasArmyEvents)
			{
				this.CreateArmyExplosionEntities();
				this.CreateArmyObstaclesEntities();
			}

			// Must follow the group requests and precede the spawn methods, because it creates
			// _playerFinder, which almost every position search dereferences.
			SetVehicleComponents();

			InitializeLightsManager();

			// Cached for SpawnTrainInLevelCrossing and OnTrainSpawn.
			_levelCrossings = GameObject.FindObjectsOfType<LevelCrossingDescriptor>();

			// Relies on _tsMainManager having been cached by the TsMainManager read above.
			LocalizeSpeeds();

			// Siren button handler for jam vehicles; the number is passed as given to the input
			// service.
			_inputService.SubscribeButtonPressed(OnSiren, 397);

			NetInitialize();
			
			// Local coroutine that yields first and then checks every registered group each frame,
			// so initialization never completes in the frame it started.
			IEnumerator WaitForBridges()
			{
				bool hasToWait;
				do
				{
					yield return null;
					hasToWait = false;

					foreach (var componentReady in _trafficComponentsReady)
					{
						if (componentReady.Value.IsReady == false)
						{
							hasToWait = true;
							break;
						}
					}
				} while (hasToWait);

				// Runs once all registered groups report ready.
				FinishInitialization();
			}

			StartCoroutine(WaitForBridges());
		}
		
		private void FinishInitialization()
		{
			// Hands the pooled cars to the spawner; the list is empty when no traffic was created.
			TrafficSpawner.InitializeMe(_trafficVehicles);

			IsServiceReady = true;
			OnServiceReady?.Invoke(this);
		}

		public void OnExerciseEndInScene()
		{}

		public void FinalizeInScene()
		{
			NetDispose();
			
			// Iterates over a ToArray copy of the keys while clearing and nulling each pool list
			// in the dictionary.
			foreach (var key			in runtimePool.Keys.ToArray())
			{
				runtimePool[key].Clear();
				runtimePool[key] = null;
			}

			runtimePool.Clear();
			runtimePool = null;
			// Only non-null entries are destroyed and counted, and Unity's == treats already
			// destroyed objects as null.
			int destroyed = 0;
			int amount = _trafficVehicles.Count;
			for (int i = 0; i < amount; i++)
			{
				if (_trafficVehicles[i] != null)
				{
					GameObject.Destroy(_trafficVehicles[i]);
					destroyed++;
				}
			}

			Debug.Log(logTag + string.Format(" Destroyed [{0}] of [{1}]", destroyed, amount));
			if(ObjectUtil.IsNotNull(_trafficVehicles))_trafficVehicles.Clear();
			_trafficVehicles = null;
			
			// Emergency vehicles are destroyed wherever they are currently parented, spawned or
			// parked.
			foreach (var keyVal in _emergencyVehicles)
			{
				var vehicles = keyVal.Value;
				foreach (var vehicle in vehicles)
				{
					GameObject.Destroy(vehicle);
				}
			}

			if(ObjectUtil.IsNotNull(_emergencyVehicles))_emergencyVehicles.Clear();
			_emergencyVehicles = null;
			
			_trafficLightList = null;
			if(ObjectUtil.IsNotNull(_maxVehiclePerType))_maxVehiclePerType.Clear();
			_maxVehiclePerType = null;
		}

		/// <summary>
		/// Spawns the traffic entity with the specified trafficentityType and laneindex.
		/// </summary>
		/// <param name="trafficentityType">Trafficentity type.</param>
		/// <param name="laneindex">Laneindex.</param>
		public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, int laneindex)
		{
			// First throws InvalidOperationException when no car of that type exists, and it may
			// pick a car that is already active, which is then moved to the lane start.
			var availableCars = TrafficSpawner.TrafficCars.Where(item => item.myVehicleType == trafficentityType);
			var car = availableCars.First();
			SpawnOnNet(car, laneindex);
		}
		
		public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, int laneindex, out TSTrafficAI entity)
		{
			// Unlike the overload above, only inactive cars of the type are eligible; First still
			// throws when none is free.
			var availableCars = TrafficSpawner.TrafficCars.Where(item => item.myVehicleType == trafficentityType && !item.gameObject.activeInHierarchy);
			var car = availableCars.First();
			SpawnOnNet(car, laneindex);
			entity = car;
		}
		
		/// <summary>
		/// Same choice of an inactive car, but placed at the given pose, lane and point instead of
		/// at the lane start.
		/// </summary>
		public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, Vector3 pos, Quaternion rot, int laneIndex, int pointIndex, out TSTrafficAI entity)
		{
			var availableCars = TrafficSpawner.TrafficCars.Where(item => item.myVehicleType == trafficentityType && !item.gameObject.activeInHierarchy);
			var car = availableCars.First();
			TrafficSpawner.AddCarAtPositionWithRotation(car, pos, rot, laneIndex, pointIndex);
			entity = car;
		}
		
		public IEnumerator<float> SpawnTrafficEntity(TrafficVehicleInfo.Id id, int laneindex, CoroutineResult<TSTrafficAI> output)
		{
			// The pool list for an id is created on first use.
			if (!runtimePool.ContainsKey(id)) runtimePool[id] = new List<TSTrafficAI>();

			TSTrafficAI vehicle = null;
			// An inactive pooled vehicle of this id is reused; otherwise a new one is requested
			// from the factory.
			if (runtimePool[id].Exists(item => !item.gameObject.activeInHierarchy))
			{
				vehicle = runtimePool[id].First(item => !item.gameObject.activeInHierarchy);
			}
			else
			{
				// The factory may call back later, so the loop below waits frame by frame until
				// vehicle is set. The new vehicle joins the pool so ReleaseTrafficEntity
				// recognizes it.
				FactoryService.Create(id,
					go =>
					{
						vehicle = go.GetComponent<TSTrafficAI>();
						runtimePool[id].Add(vehicle);
					});
			}

			while (vehicle == null)
				yield return CoroutineUtils.WaitForTheNextFrame();
			
			SpawnOnNet(vehicle, laneindex);
			// An iterator cannot return a value, so the caller reads the spawned vehicle from
			// output after the coroutine ends.
			output.result = vehicle;
		}
		
		public IEnumerator<float> SpawnTrafficEntity(TrafficVehicleInfo.Id id, Vector3 pos, Quaternion rot, int laneindex, int pointIndex, CoroutineResult<TSTrafficAI> output)
		{
			if (!runtimePool.ContainsKey(id)) runtimePool[id] = new List<TSTrafficAI>();

			TSTrafficAI vehicle = null;
			if (runtimePool[id].Exists(item => !item.gameObject.activeInHierarchy))
			{
				vehicle = runtimePool[id].First(item => !item.gameObject.activeInHierarchy);
			}
			else
			{
				FactoryService.Create(id,
					go =>
					{
						vehicle = go.GetComponent<TSTrafficAI>();
						runtimePool[id].Add(vehicle);
					});
			}
			
			while (vehicle == null)
				yield return CoroutineUtils.WaitForTheNextFrame();

			TrafficSpawner.AddCarAtPositionWithRotation(vehicle, pos, rot, laneindex, pointIndex);
			output.result = vehicle;
			// One more frame passes after placement before the caller's coroutine resumes.
			yield return CoroutineUtils.WaitForTheNextFrame();
		}

		private void SpawnOnNet(TSTrafficAI car, int laneIndex)
		{
			Quaternion rot;
			// The lane needs at least two points: the car is placed at the starting point, facing
			// toward points[1].
			rot = Quaternion.LookRotation((_tsMainManager.lanes[laneIndex].points[1].point - _tsMainManager.lanes[laneIndex].StartingPoint).normalized);
			TrafficSpawner.AddCarAtPositionWithRotation(car, _tsMainManager.lanes[laneIndex].StartingPoint, rot, laneIndex, 0);
		}
		
		public void SpawnTrafficEntity(TSTrafficAI vehicleAi, int laneindex)
		{
			Quaternion rot;
			rot = Quaternion.LookRotation((_tsMainManager.lanes[laneindex].points[1].point - _tsMainManager.lanes[laneindex].StartingPoint).normalized);
			TrafficSpawner.AddCarAtPositionWithRotation(vehicleAi, _tsMainManager.lanes[laneindex].StartingPoint, rot, laneindex, 0);
		}

		public void ReleaseTrafficEntity(TSTrafficAI entity)
		{
			// Vehicles found in any runtime pool are deactivated and parked at
			// unusedAssetsPosition for reuse; any other vehicle is handed back to the spawner.
			foreach (var id in runtimePool.Keys)
			{
				if (!runtimePool[id].Contains(entity)) continue;

				entity.gameObject.SetActive(false);
				entity.gameObject.transform.position = _basicScenerySetting.unusedAssetsPosition;
				return;
			}

			TrafficSpawner.RemoveCar(entity);
		}
		
		public IEnumerator Reboot()
		{
			// Rebooting only resets the crossing, special, train and jam objects; traffic cars
			// stay.
			ClearCrossingEntities();
			yield break;
		}

		public void ClearTraffic()
		{
			TrafficSpawner.RemoveAllCars();
			OnTrafficCleared?.Invoke();
		}

		public void ClearCrossingEntities()
		{
			// The child count is read once, and each pass moves child 0 into the pool, so the next
			// child becomes child 0. For example, 3 spawned entities take 3 passes.
			for (int i = 0, amount = _spawnedEntitiesContainer.transform.childCount; i < amount; i++)
			{
				// Only children with JALTALORTrafficSimpleCar have their reservations released,
				// their event stopped and are deactivated; other children are just moved back to
				// the pool.
				if (ObjectUtil.IsNotNull(_spawnedEntitiesContainer.transform.GetChild(0).GetComponent<JALTALORTrafficSimpleCar>()))
				{
					_spawnedEntitiesContainer.transform.GetChild(0).GetComponentInChildren<TSTrafficAI>()
						?.NavigateToWaypoints.UnreserveAll(true, false);
					_spawnedEntitiesContainer.transform.GetChild(0).GetComponent<JALTALORTrafficSimpleCar>()
						.NoEnviromentEvent();
					_spawnedEntitiesContainer.transform.GetChild(0).gameObject.SetActive(false);
				}

				TransformUtils.AddChildAndResetItsLocalPositionAndRotation
					(_entitiesPool.transform, _spawnedEntitiesContainer.transform.GetChild(0));
			}

			OnCrossingEntityCleared?.Invoke();
                
			// Trains are reset and moved far away but not deactivated here; UnlockTrainEvent
			// deactivates them.
			foreach (var train in _trains)
			{
				train.GetComponent<TSTrafficAI>().players.Clear();
				train.GetComponent<TSTrafficAI>().fullStop = false;
				train.GetComponent<TSTrafficAI>().ForcedRespawn = false;
				train.transform.position = new Vector3(5000,5000,5000);
			}

			// All level-crossing lanes become free for the next train.
			_lanesWithTrains.Clear();
			
			// The broken car and the crash go back to the pool whether they were spawned or not.
			TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_entitiesPool.transform,
				_brokenCar.transform);
			TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_entitiesPool.transform,
				_crash.transform);

			// Jam vehicles are reset and deactivated, then forgotten, so the next jam starts
			// empty.
			ResetJamVehicles();
			_jamVehicles.Clear();
		}

		private void SetTrafficIntensity(float intensity)
		{
			string scenary;
			// When locked, an error is sent over the network and neither the amount nor the
			// exercise parameter changes.
			if (TrafficIntensityLocked)
			{
				SendError(NetError.TRAFFIC);
				return;
			}

			// Without a SCENARIO parameter nothing happens; First throws when no configured
			// scenario value matches.
			if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scenary))
			{
				var scenarioValue = _configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values
					.First(x => x.Value.Equals(scenary));
				// For example, 40 total cars at intensity 0.55 give RoundToInt(22) = 22 cars.
				// Intensity 1.4 is clamped to 1 and gives 40. A scenario without traffic always
				// gives 0.
				TrafficSpawner.Amount = scenarioValue.HasTraffic.Equals("1")
					? Mathf.RoundToInt(TrafficSpawner.totalAmountOfCars * Mathf.Clamp(intensity, 0f, 1f))
					: 0;
				// Zero intensity removes the cars at once instead of waiting for the spawner to
				// thin them.
				if (Mathf.Approximately(intensity, 0f)) ClearTraffic();

				OnTrafficIntensityChanged?.Invoke(intensity);
                
				// Stored with two decimals and a dot, so 0.5 becomes "0.50" even under a culture
				// that writes "0,50"; the parameterless SetTrafficIntensity parses it back with
				// the invariant culture.
				_contextService.ModifiedExerciseParameteres["TRAFFIC_INTENSITY"] = intensity.ToString("0.00").Replace(",", ".");
			}
		}

		public void SpawnAccidentByDifficulty(TDifficulty diff)
		{
			Vector3? position;
			Quaternion? rotation;
			GetPositionAndRotationInFrontOf(GetDistanceByDifficulty(diff), out position, out rotation);
			// A point must be found ahead and the player finder must be within 36 m of its point;
			// otherwise TRAFFIC_ENTITIES is reported over the network.
			if (position != null && rotation != null && _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
			{
				_crash.SetActive(true);
				_crash.transform.position = (Vector3) position;
				_crash.transform.rotation = (Quaternion) rotation;
				// Parenting to the spawned container lets ClearCrossingEntities find it and return
				// it to the pool.
				_crash.transform.parent = _spawnedEntitiesContainer.transform;

				OnSpawnAccident?.Invoke();
			}
			else
				SendError(NetError.TRAFFIC_ENTITIES);
		}

		public void SpawnAccidentByDistance(float distance)
		{
			Vector3? position;
			Quaternion? rotation;
			// Unlike the difficulty version, there is no check of the player finder distance here.
			GetPositionAndRotationInFrontOf(distance, out position, out rotation);
			if (position != null && rotation != null)
			{
				_crash.SetActive(true);
				_crash.transform.position = (Vector3) position;
				_crash.transform.rotation = (Quaternion) rotation;
				_crash.transform.parent = _spawnedEntitiesContainer.transform;

				OnSpawnAccident?.Invoke();
			}
			else
				SendError(NetError.TRAFFIC_ENTITIES);
		}

		public void SpawnBrokenCarByDifficulty(TDifficulty diff)
		{
			Vector3? position;
			Quaternion? rotation;
			GetPositionAndRotationInFrontOf(GetDistanceByDifficulty(diff), out position, out rotation);
			if (position != null && rotation != null && _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
			{
				_brokenCar.SetActive(true);
				_brokenCar.transform.position = (Vector3) position;
				_brokenCar.transform.rotation = (Quaternion) rotation;
				_brokenCar.transform.parent = _spawnedEntitiesContainer.transform;

				OnSpawnBrokenCar?.Invoke();
			}
			else
				SendError(NetError.TRAFFIC_ENTITIES);
		}

		public void SpawnBarricadeByDifficulty(TDifficulty diff)
		{
			// Returns silently, without an error message, when the product has no army events.
			if (!hasArmyEvents)
				return;
			
			Vector3? position;
			Quaternion? rotation;
			GetPositionAndRotationInFrontOf(GetDistanceByDifficulty(diff), out position, out rotation);
			if (position != null && rotation != null && _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
			{
				_barricade.SetActive(true);
				_barricade.transform.position = (Vector3)position;
				_barricade.transform.rotation = (Quaternion)rotation;
				_barricade.transform.parent = _spawnedEntitiesContainer.transform;

				OnSpawnBarricade?.Invoke();
			}
			else
				SendError(NetError.TRAFFIC_ENTITIES);
		}

		public void SpawnAmbushByDifficulty(TDifficulty diff)
		{
			if (!hasArmyEvents)
				return;
			
			Vector3? position;
			Quaternion? rotation;
			GetPositionAndRotationInFrontOf(GetDistanceByDifficulty(diff), out position, out rotation);
			if (position != null && rotation != null && _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
			{
				_ambush.SetActive(true);
				_ambush.transform.position = (Vector3) position;
				_ambush.transform.rotation = (Quaternion) rotation;
				_ambush.transform.parent = _spawnedEntitiesContainer.transform;

				OnSpawnAmbush?.Invoke();
			}
			else
				SendError(NetError.TRAFFIC_ENTITIES);
		}

		public void SpawnBrokenCarByDistance(float distance)
		{
			Vector3? position;
			Quaternion? rotation;
			GetPositionAndRotationInFrontOf(distance, out position, out rotation);
			if (position != null && rotation != null)
			{
				_brokenCar.SetActive(true);
				_brokenCar.transform.position = (Vector3) position;
				_brokenCar.transform.rotation = (Quaternion) rotation;
				_brokenCar.transform.parent = _spawnedEntitiesContainer.transform;

				OnSpawnBrokenCar?.Invoke();
			}
			else
				SendError(NetError.TRAFFIC_ENTITIES);
		}

		public void SpawnVehicleByDistance(TrafficVehicleInfo.Id vehicleId, float distance = 10f,
			bool isEmergencyCar = false)
		{
			// The gap to the last reported vehicle is added to the requested distance. For
			// example, a vehicle 6 m away and a distance of 10 give a 16 m walk back along the
			// lane.
			float vehicleLength = this.CalculateVehicleLength();
			distance = vehicleLength + distance;

			// Writes the shared target fields that OnEmergencySpawn reads.
			this.GetPositionAndRotationBehind(distance, out this._targetposition, out this._targetrotation, out this._pointindex, out this._laneindex);
			if ((this._targetposition != null && this._targetrotation != null) && (this._laneindex != null &&
			                                                                       this._pointindex != null))
			{
				if (this._emergencyVehicles.ContainsKey(vehicleId))
					this.OnEmergencySpawn(this._emergencyVehicles[vehicleId]);
				else
					Debug.LogError("not valid id in spawnVehiclebydistance");

				OnVehicledSpawned?.Invoke(TVehicleType.emergency);
			}
			else
				SendError(NetError.TRAFFIC_ENTITIES);
		}

		public void SpawnTrainInLevelCrossing()
		{
			if (_lockTrain)
				return;

			foreach (var levelCrossing in _levelCrossings)
			{
				// One factory request per level crossing; each callback claims the next free
				// crossing on its own.
				_trafficVehicleFactoryService.Create(TrafficVehicleInfo.Id.Train, OnTrainSpawn);
			}
		}

		public void SpawnCrossingEntityByDistance(TCrossingEntityType cType = TCrossingEntityType.pedestrian,
			float distance = 50f)
		{
			Vector3? position;
			Quaternion? rotation;
			GetPositionAndRotationCrossEntity(distance, out position, out rotation);
			if (position != null && rotation != null)
			{
				// Find returns null when no entity has that type, and the next line would then
				// throw.
				var entity = _crossingEntities.Find(item => item.GetComponent<CrossingEntityMovement>().Type == cType);
				entity.gameObject.SetActive(true);
				entity.transform.parent = null;

				// The target pose is recorded under the entity's name in _netSpawningObjects, with
				// -1 for lane and point, rather than moving the transform here.
				_netSpawningObjects[entity.name] = new TargetTransform((Vector3) position, (Quaternion)rotation, -1, -1);
				
				OnCrossingEntitySpawned?.Invoke(cType);
			}
			else
				SendError(NetError.TRAFFIC_ENTITIES);
		}

		public void SpawnCrossingEntityByDifficulty(TCrossingEntityType cType = TCrossingEntityType.pedestrian,
			TDifficulty diff = TDifficulty.Easy)
		{
			if (!hasCrossingEntities)
				return;
			var entity = _crossingEntities.Find(item => item.GetComponent<CrossingEntityMovement>().Type == cType);
			var crossingEntity = entity.GetComponent<CrossingEntityMovement>();
			// x is the distance ahead of the vehicle and y is the side distance at which the
			// entity starts, chosen so it reaches the lane about when the vehicle does.
			Vector2 distances = GetDistancesByDifficulty(diff, entity.GetComponent<CrossingEntityMovement>());
			Vector3? position;
			Quaternion? rotation;
			
			GetPositionAndRotationCrossEntity(distances.x, out position, out rotation, distances.y);
			if (position != null && rotation != null && _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
			{
				// 3.6 * y / kmh is the walking time in seconds. For y = 3.75 m at 5 km/h that is
				// 2.7 s plus 6, below the 15 s floor; for 40 m it is 28.8 + 6 = 34.8 s. The field
				// is static, so it is shared by all crossing entities.
				CrossingEntityMovement.Autodestroy_time = Mathf.Max(15f,6f + 3.6f * distances.y / crossingEntity.kmhSpeed);
				entity.GetComponent<CrossingEntityMovement>().Active(_entitiesPool);
				entity.transform.position = (Vector3) position;
				entity.transform.rotation = (Quaternion) rotation;
				entity.transform.parent = _spawnedEntitiesContainer.transform;

				OnCrossingEntitySpawned?.Invoke(cType);
			}
			else
				SendError(NetError.TRAFFIC_ENTITIES);
		}

		public void SpawnArmyExplosionEventByDifficulty(TArmyExplosionEvents cEvent,
			TDifficulty diff = TDifficulty.Easy)
		{
			if (!hasArmyEvents)
				return;
			
			// Find returns null when no explosion entity matches the event.
			var explosionEntity = _armyExplosionEvents.Find(item => item.GetComponent<ArmyExplosionEvent>().Event == cEvent);
			Vector3? position;
			Quaternion? rotation;
            
			GetPositionAndRotationInFrontOf(GetDistanceByDifficulty(diff), out position, out rotation);
			if (position != null && rotation != null && _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
			{
				var offset = 1.5f;

				explosionEntity.SetActive(true);
				explosionEntity.transform.position = (Vector3)position;
				explosionEntity.transform.rotation = (Quaternion)rotation;
				explosionEntity.transform.parent = _spawnedEntitiesContainer.transform;
				// After placement the entity is shifted 1.5 m along its own x axis.
				explosionEntity.transform.Translate(offset, 0, 0);
				var explosionComponent = explosionEntity.GetComponent<ArmyExplosionEvent>();
				// The exploded flag and container are reset before Restart, so a reused entity can
				// explode again.
				explosionComponent.Exploded = false;
				explosionComponent.ArmyExplosionsContainer = _armyExplosionsContainer;
				explosionComponent.Restart();

				OnArmyExplosionSpawned?.Invoke(cEvent);
			}
			else
				SendError(NetError.TRAFFIC_ENTITIES);
		}

		public LaneInfo CurrentLaneInfo()
		{
			return _currentLaneInfo;
		}

		private float GetDistanceByDifficulty(TDifficulty diff)
		{
			// The reaction distance is 0.75 s at the current speed plus the theoretical braking
			// distance, with a floor of 16 m. For example, 20 m/s with 30 m of braking gives 45 m:
			// Easy 135, Medium 54, Hard 36. A stopped vehicle gives 16 m: Easy 48, Hard 12.8.
			float minDistance = 8f * 2f;
			IVehicleRigidbody vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
			float distance = vehicleRigidbody.SpeedInMeterPerSecond() * 0.75f +
			                 _vehicleService.MainVehicle.Dynamics.TheoricalBrakingDistanceInMeters();

			if (distance <= minDistance)
			{
				distance = minDistance;
			}

			switch (diff)
			{
				case TDifficulty.Easy:
					distance = distance + distance * 2f;
					break;
				case TDifficulty.Medium:
					distance = distance + distance * 0.2f;
					break;
				case TDifficulty.Hard:
					distance = distance - distance * 0.2f;
					break;
			}

			return distance;
		}

		private Vector2 GetDistancesByDifficulty(TDifficulty diff, CrossingEntityMovement crossingEntity)
		{
			float vehicleMeterPerSecondSpeed = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInMeterPerSecond();

			// Speed is floored at 1 m/s so the time to reach the point stays finite when the
			// vehicle is stopped.
			if (vehicleMeterPerSecondSpeed <= 1f)
			{
				vehicleMeterPerSecondSpeed = 1f;
			}

			float frontDistance = this.GetDistanceByDifficulty(diff);

			float time = frontDistance / vehicleMeterPerSecondSpeed;

			// The km/h to m/s conversion multiplies by 10/36, which is the same as dividing by
			// 3.6.
			float entityMeterPerSecondSpeed = (crossingEntity.kmhSpeed * 10f) / 36f;

			// For example, 54 m ahead at 20 m/s is 2.7 s; an entity at 5 km/h (about 1.39 m/s)
			// covers 3.75 m in that time.
			float distanceToReachUser = entityMeterPerSecondSpeed * time;
			return new Vector2(frontDistance, distanceToReachUser);
		}

		/// <summary>
		/// Gets the position and rotation relative to user vehicle.
		/// Describes if the distance is positive (front) or negative (behind) to user vehicle.
		/// </summary>
		/// <param name="distance">User distance.</param>
		/// <param name="position">Position.</param>
		/// <param name="rotation">Rotation.</param>
		public void GetPositionRelativeToUserVehicle(float distance, out Vector3? position, out Quaternion? rotation)
		{
			if (distance > 0)
			{
				//Getting the position in front of user vehicle
				GetPositionAndRotationInFrontOf(distance, out position, out rotation);
			}
			else
			{
				//Getting the length between player and closer vehicle to calculate the relative position
				float vehicleLength = this.CalculateVehicleLength();
				distance = vehicleLength + -distance;
				//Getting the position behind user vehicle
				GetPositionAndRotationBehind(distance, out position, out rotation);
			}
		}

		private float CalculateVehicleLength()
		{
			//Getting the length between player and closer vehicle (without counting that vehicle) to calculate the relative position
			Vector3 theVehiclePos = _vehicleService.MainVehicle.Dynamics.VehicleTransform.Position;

			// Throws before OnVehicleReady has stored a vehicle, because _lastVehicleQuery is
			// still null then.
			Vector3 closerVehiclePos = _lastVehicleQuery.VehicleTransform.Position;

			return (theVehiclePos - closerVehiclePos).magnitude;
		}

		public float GetUserLaneSpeed()
        {
            var laneFound = _playerFinder.laneFound;

            if (_tsMainManager == null || _tsMainManager.lanes == null)
                return float.PositiveInfinity;

            // Returns infinity as "no limit" when the lane is unknown or a bus lane.
            if (laneFound < 0 || laneFound >= _tsMainManager.lanes.Length )
                return float.PositiveInfinity;

            // Tested against the buses bit, so a lane that allows buses among other types also
            // counts as a bus lane.
            if (_tsMainManager.lanes != null && !((_tsMainManager.lanes[laneFound].vehicleType & TSLaneInfo.VehicleType.buses) > 0))
                return _tsMainManager.lanes[laneFound].localizedMaxSpeed;

            return float.PositiveInfinity;
        }

        private bool res = true;

        private int lane;

        private int pastLane = -1;

        public bool GetOppDirLane()
        {
	        lane = _playerFinder.laneFound;
	        // pastLane is reset right before the comparison, so the cached res is returned only
	        // when the lane is -1. Otherwise the value is recomputed from the lane's
	        // opposite-direction flag, with true for out-of-range and bus lanes.
	        pastLane = -1;
            if (pastLane != lane)
            {
                pastLane = lane; 
                if (_tsMainManager == null || _tsMainManager.lanes == null)
                    return res;

                if (lane < 0 || lane > _tsMainManager.lanes.Length)
                    res = true;
                else
                {
                    if (_tsMainManager.lanes != null && !(
                            (_tsMainManager.lanes[lane].vehicleType & TSLaneInfo.VehicleType.buses) > 0))
                        res = _tsMainManager.lanes[lane].oppositeDirectionInfraction;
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
        #endregion

        #region Methods

        /// <summary>
        /// Zenject calls this after filling the fields, so _vehicleService is available; OnDestroy
        /// undoes the OnCompletedSpawn subscription.
        /// </summary>
        [Inject]
        private void Inject()
		{
			_vehicleService.SubscribeVehicleReady(OnVehicleReady);
			_vehicleService.OnCompletedSpawn += OnCompletedVehicleSpawned;
		}

		/// <summary>
		/// Removes the handlers added in Inject and SetVehicleComponents, using whichever finder
		/// and reserve points are stored at that time.
		/// </summary>
		private void OnDestroy()
		{
			Destroy(_carsContainer);
			_vehicleService.OnCompletedSpawn -= OnCompletedVehicleSpawned;
			if (_playerFinder != null)
			{
				_playerFinder.LaneChanged -= OnPointChanged;
				_playerFinder.ForcedLaneUpdating -= OnLaneInfoForcedUpdating;
			}
			if (_playerReservePoints != null)
			{
				_playerReservePoints.StopConnectorFound -= OnStopConnectorFound;
				_playerReservePoints.TrafficLightFound -= OnTrafficLightFound;
			}
			_jamVehicles.Clear();
			_crossingEntities.Clear();
			StopAllCoroutines();
		}

		private void CreateTrafficVehicles()
		{
			// With no vehicle ids, no Traffic entry is registered, so initialization does not wait
			// for cars.
			if (_trafficSetting.VehiclesIds.Count <= 0) return;

			// Must run before the loop below, because it builds _maxVehiclePerType.
			var totalAmountOfCars = CalculateTrafficCars();
			_trafficComponentsReady.Add(TrafficComponentType.Traffic, new TrafficComponentReady(totalAmountOfCars == 0, totalAmountOfCars));

			_carsContainer = new GameObject("TrafficCarsContainer");
			_carsContainer.transform.position = _basicScenerySetting.unusedAssetsPosition;
			foreach (var vehicle in _trafficSetting.VehiclesIds)
			{
				// An id missing from the dictionary leaves amountOfVehicles at 0, so nothing is
				// created for it.
				_maxVehiclePerType.TryGetValue(vehicle.Id, out var amountOfVehicles);
				for (int i = 0; i < amountOfVehicles; i++)
					_trafficVehicleFactoryService.Create(vehicle.Id, OnTrafficVehicleCreated);

			}
		}

		/// <summary>
		/// Calculates an absolute number based on the percentage of urban vehicles
		/// </summary>
		/// <returns></returns>
		private int CalculateTrafficCars()
		{
			int numberOfCars = 0;
			if (_trafficSetting.VehiclesIds.Count > 0)
			{
				_maxVehiclePerType = new Dictionary<TrafficVehicleInfo.Id, int>();
				foreach (TrafficSetting.AIVehicleProportion aiVehicleProportion in _trafficSetting.VehiclesIds)
				{
					// Each share is floored. For example, Amount 33 with two 50 percent entries
					// gives 16 + 16 = 32 cars, not 33.
					int amountOfVehicle =
						Mathf.FloorToInt(TrafficSpawner.Amount * aiVehicleProportion.Proportion / 100.0f);
					_maxVehiclePerType.Add(aiVehicleProportion.Id, amountOfVehicle);
					numberOfCars += amountOfVehicle;
				}
			}
			return numberOfCars;
		}

		private void OnTrafficVehicleCreated(GameObject vehicle)
		{
			// New cars start inactive under a container parked at unusedAssetsPosition until the
			// spawner places them.
			vehicle.SetActive(false);
			vehicle.transform.parent = _carsContainer.transform;
			_trafficVehicles.Add(vehicle);

			var particleEmmiter = vehicle.GetComponentInChildren<TrafficParticleEmmiter>();
			if (particleEmmiter != null) particleEmmiter.Initialize();

			// Ready when the created count reaches the total. If floored shares give a total of 0,
			// nothing is created and the flag is already set when the component is registered.
			if (_trafficComponentsReady[TrafficComponentType.Traffic].TotalElements == _trafficVehicles.Count)
				_trafficComponentsReady[TrafficComponentType.Traffic].IsReady = true;
		}

		private void CreateEmergencyVehicles()
		{
			// No emergency cars configured means no container and no readiness entry.
			if (_trafficSetting.EmergencyCars.Count <= 0) return;

			_emergencyContainer = new GameObject("EmergencyCarsContainer");
			_emergencyContainer.transform.position = _basicScenerySetting.unusedAssetsPosition;
			
			// The total is the sum of VehiclesInScene over all entries. The equality check in
			// OnEmergencyVehicleCreated compares it with the vehicles placed in the container.
			var totalEmergencyVehicles = _trafficSetting.EmergencyCars.Sum(car => car.VehiclesInScene);
			_trafficComponentsReady.Add(TrafficComponentType.Emergency, new TrafficComponentReady(totalEmergencyVehicles == 0, totalEmergencyVehicles));

			for (int i = 0; i < _trafficSetting.EmergencyCars.Count; i++)
			{
				int vehiclesInScene = _trafficSetting.EmergencyCars[i].VehiclesInScene;
				TrafficVehicleInfo.Id vehicleId = _trafficSetting.EmergencyCars[i].Id;
				for (int j = 0; j < vehiclesInScene; j++)
				{
					_trafficVehicleFactoryService.Create(vehicleId, OnEmergencyVehicleCreated);
				}
			}
		}

		private void OnEmergencyVehicleCreated(GameObject vehicle)
		{
			vehicle.SetActive(false);
			TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_emergencyContainer.transform, vehicle.transform);

			TrafficVehicleType vehicleType = vehicle.GetComponent<TrafficVehicleType>();
			if (vehicleType != null)
			{
				// The first typed emergency vehicle to arrive sets the spawner's parent for
				// emergency vehicles.
				if (TrafficSpawner.EmergencyVehicleParent == null)
					TrafficSpawner.EmergencyVehicleParent = _emergencyContainer.transform;

				TrafficVehicleInfo.Id vehicleInfo = vehicleType.VehicleInfo;
				// Vehicles are grouped by the id that their TrafficVehicleType reports.
				if (_emergencyVehicles.TryGetValue(vehicleInfo, out List<GameObject> listVehicles))
					listVehicles.Add(vehicle);
				else
					_emergencyVehicles.Add(vehicleInfo, new List<GameObject>() {vehicle});
			}

			var particleEmmiter = vehicle.GetComponentInChildren<TrafficParticleEmmiter>();
			if (particleEmmiter != null) particleEmmiter.Initialize();


			// Every created vehicle is placed in the container, so vehicles without a
			// TrafficVehicleType are also counted toward readiness.
			if (_trafficComponentsReady[TrafficComponentType.Emergency].TotalElements ==
			    _emergencyContainer.transform.childCount)
				_trafficComponentsReady[TrafficComponentType.Emergency].IsReady = true;
		}

		private void CreateCrossingEntities()
		{
			// With no crossing entities, no readiness entry is made, so initialization does not
			// wait.
			if (_trafficSetting.CrossingEntities.Count <= 0) return;
			
			// One NetCreate per configured prefab, so the expected total equals the prefab count.
			_trafficComponentsReady.Add(TrafficComponentType.CrossingEntities, new TrafficComponentReady(false, _trafficSetting.CrossingEntities.Count));
                
			// Builds the pool that OnCrossingEntitiesSpawn parents to; the later null check in
			// InitializeSimulationMode then skips building it again.
			CreateEntitiesPool();
			foreach (var item in _trafficSetting.CrossingEntities)
			{
				_gameObjectCreationService.NetCreate(item, OnCrossingEntitiesSpawn);
			}
		}

		private void CreateEntitiesPool()
		{
			_entitiesPool = new GameObject("EntitiesPool");
			_entitiesPool.transform.position = _basicScenerySetting.unusedAssetsPosition;
			_entitiesPool.SetActive(false);
		}

		private void OnCrossingEntitiesSpawn(GameObject go)
		{
			TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_entitiesPool.transform, go.transform);

			_crossingEntities.Add(go);

			if (_trafficComponentsReady[TrafficComponentType.CrossingEntities].TotalElements == _crossingEntities.Count)
				_trafficComponentsReady[TrafficComponentType.CrossingEntities].IsReady = true;
		}

		private void CreateSpecialEntities()
		{
			// When either prefab is missing, the method returns before creating the spawned
			// container or registering readiness.
			if (ObjectUtil.IsNull(_trafficSetting.CrashPrefab) ||ObjectUtil.IsNull(_trafficSetting.BrokenCarPrefab) )
				return;
			
			_spawnedEntitiesContainer = new GameObject("SpawnedEntitiesContainer");
			_spawnedEntitiesContainer.transform.position = _basicScenerySetting.unusedAssetsPosition;
			//Why these three elements: 1 (Accident prefab) + 1 (Broken Car prefab) + 1 (Vehicle overtaking)
			_trafficComponentsReady.Add(TrafficComponentType.SpecialEntities, new TrafficComponentReady(false, 3));

			_gameObjectCreationService.NetCreate(_trafficSetting.CrashPrefab, OnCrashSpawn);
			_gameObjectCreationService.NetCreate(_trafficSetting.BrokenCarPrefab, OnBrokenCarSpawn);

			// The third expected element, counted by CheckReadySpecialSpawn.
			_trafficVehicleFactoryService.Create(TrafficVehicleInfo.Id.CRV, OnVehicleOvertakingSpawn);
		}

		private void CreateArmyObstaclesEntities()
		{
			if (ObjectUtil.IsNull(_trafficSetting.BarricadePrefab) || ObjectUtil.IsNull(_trafficSetting.AmbushPrefab))
				return;

			// The two expected elements are the barricade and the ambush, checked by
			// CheckReadyArmyObstacles.
			_trafficComponentsReady.Add(TrafficComponentType.ArmyObstacles, new TrafficComponentReady(false, 2));

			_gameObjectCreationService.NetCreate(_trafficSetting.BarricadePrefab, OnBarricadeSpawn);
			_gameObjectCreationService.NetCreate(_trafficSetting.AmbushPrefab, OnAmbushSpawn);
		}

		private void CreateArmyExplosionEntities()
		{
			if (_trafficSetting.ArmyExplosionEntities.Count <= 0)
				return;

			_trafficComponentsReady.Add(TrafficComponentType.ArmyExplosionEvents, new TrafficComponentReady(false, _trafficSetting.ArmyExplosionEntities.Count));

			// Inactive container at unusedAssetsPosition that holds explosion entities while they
			// are idle.
			_armyExplosionsContainer = new GameObject("ExplosionEventsContainer");
			_armyExplosionsContainer.transform.position = _basicScenerySetting.unusedAssetsPosition;
			_armyExplosionsContainer.SetActive(false);

			foreach (var item in _trafficSetting.ArmyExplosionEntities)
			{
				_gameObjectCreationService.NetCreate(item, OnArmyExplosionEntitiesSpawn);
			}
		}

		private void OnArmyExplosionEntitiesSpawn(GameObject go)
		{
			TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_armyExplosionsContainer.transform, go.transform);
			
			_armyExplosionEvents.Add(go);

			var eventComponent = go.GetComponent<ArmyExplosionEvent>();
			// Init runs as each entity arrives, before any spawn can call Restart on it.
			eventComponent.Init();

			if (_trafficComponentsReady[TrafficComponentType.ArmyExplosionEvents].TotalElements == _armyExplosionEvents.Count)
				_trafficComponentsReady[TrafficComponentType.ArmyExplosionEvents].IsReady = true;
		}
		private void OnCrashSpawn(GameObject go)
		{
			// Idle special objects wait under the inactive entities pool until a spawn method
			// moves them.
			TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_entitiesPool.transform, go.transform);
			CreatorTemplates.Instantiate(go, global::TellaDor.SimulatorModes.Mode.Simulation);
			_crash = go;
			CheckReadySpecialSpawn();
		}
		private void OnBarricadeSpawn(GameObject go)
		{
			TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_entitiesPool.transform, go.transform);
			CreatorTemplates.Instantiate(go, Mode.Simulation);
			_barricade = go;
			CheckReadyArmyObstacles();
		}
		private void OnAmbushSpawn(GameObject go)
		{
			TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_entitiesPool.transform, go.transform);
			CreatorTemplates.Instantiate(go, Mode.Simulation);
			_ambush = go;
			CheckReadyArmyObstacles();
		}

		private void OnBrokenCarSpawn(GameObject go)
		{
			TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_entitiesPool.transform, go.transform);
			CreatorTemplates.Instantiate(go, global::TellaDor.SimulatorModes.Mode.Simulation);
			_brokenCar = go;
			CheckReadySpecialSpawn();
		}

		private void OnVehicleOvertakingSpawn(GameObject go)
		{
			TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_entitiesPool.transform, go.transform);
			_overtakingVehicle = go;
			go.GetComponent<TrafficParticleEmmiter>().Initialize();
			CheckReadySpecialSpawn();
		}
		
		private void CheckReadySpecialSpawn()
		{
			// Ready only when all three special objects have arrived, whatever order their
			// callbacks run in.
			if(_crash != null && _brokenCar != null && _overtakingVehicle != null)
				_trafficComponentsReady[TrafficComponentType.SpecialEntities].IsReady = true;
		}

		private void CheckReadyArmyObstacles()
		{
			if(_ambush != null && _barricade != null)
				_trafficComponentsReady[TrafficComponentType.ArmyObstacles].IsReady = true;
		}
		/// <summary>
		/// Sets the vehicle components to have traffic interaction, etc. Inject on the vehicle.
		/// </summary>
		protected virtual void SetVehicleComponents()
		{
			// collider encapsulate encapsula el collider del vehiculo al que es asignado con todos sus hijos en el mismo objeto y centrado en la base de dicho vehiculo
			EncapsulateColliderUtility encapsulateColliderUtility = _encapsuleColliderFactory.Create();
			
			// player finder encuentra el punto del carril mas cercano al vehiculo, lo que permite que los coches realicen acciones de movimiento para evitar el user
			_playerFinder = _playerFinderFactory.Create();
			// The reserve points component is taken from the finder's GameObject; its events are
			// subscribed below.
			_playerReservePoints = _playerFinder.gameObject.GetComponent<JALTALORPlayerReservePoints>();
			
			//This value must be zero
			encapsulateColliderUtility.gameObject.transform.position = Vector3.zero;
			encapsulateColliderUtility.gameObject.transform.rotation = Quaternion.identity;

			// The collider utility is placed at the origin first, then becomes a child of the main
			// vehicle.
			_vehicleService.MainVehicle.AddChild(encapsulateColliderUtility.transform);
			VPVehicleController carController = _vehicleService.MainVehicle.GetComponentInVehicle<VPVehicleController>();
			//el collider se encapsulara sin rotacion, ya que los collider hijos que provienen del carro con rotaciones internas no serian encapsulados de forma exacta sin volver la rotacion local a cero (luego se rotara la cuarta base con la rotacion del vehiculo)
			Quaternion carAndTrailersRotation = carController.transform.rotation;
			carController.transform.rotation = Quaternion.identity;
			encapsulateColliderUtility.AddChildBoundsCollider(carController.gameObject, true);
			carController.transform.rotation = carAndTrailersRotation;
			//la cuarta base tendra la misma rotacion que el vehiculo carro, ya que no se calculo la direccion final del carro en movimiento
			encapsulateColliderUtility.gameObject.transform.rotation = carController.transform.rotation;
			
			//for each trailer
			for (int t = 0; t < _vehicleService.Trailers.Length; t++)
			{
				EncapsulateColliderUtility encapsulateColliderTrailerUtility = _encapsuleColliderFactory.Create();
                
				encapsulateColliderTrailerUtility.gameObject.transform.position = Vector3.zero;
				encapsulateColliderTrailerUtility.gameObject.transform.rotation = Quaternion.identity;
				// Each trailer gets its own encapsulated collider, built the same way as the main
				// vehicle's.
				_vehicleService.Trailers[t].AddChild(encapsulateColliderTrailerUtility.transform);
				VehiclePhysics.VPVehicleController carTrailerController =
					_vehicleService.Trailers[t].GetComponentInVehicle<VPVehicleController>();
				//el collider se encapsulara sin rotacion, ya que los collider hijos que provienen del carro con rotaciones internas no serian encapsulados de forma exacta sin volver la rotacion local a cero (luego se rotara la cuarta base con la rotacion del vehiculo)
				Quaternion carAndTrailersRotationTrailer = carTrailerController.transform.rotation;
				carTrailerController.transform.rotation = Quaternion.identity;
				encapsulateColliderTrailerUtility.AddChildBoundsCollider(carTrailerController.gameObject, true);
				carTrailerController.transform.rotation = carController.transform.rotation;
				encapsulateColliderTrailerUtility.gameObject.transform.rotation = carController.transform.rotation;          
			}
			
			//los vehiculos de trafico generan efectos de aire (entre otros) a medida que se mueven, sin necesidad de reservarse puntos como player
			TrafficSpawner.transform.position = Vector3.zero;
			_vehicleService.MainVehicle.AddChild(TrafficSpawner.transform);

			//player finder encuentra el punto del carril mas cercano al vehiculo, lo que permite que los coches realicen acciones de movimiento para evitar el user
			_playerFinder.transform.position = Vector3.zero;
			_vehicleService.MainVehicle.AddChild(_playerFinder.transform);

			// These four subscriptions are removed again in OnDestroy.
			_playerFinder.LaneChanged += OnPointChanged;
			_playerFinder.ForcedLaneUpdating += OnLaneInfoForcedUpdating;
			_playerReservePoints.StopConnectorFound += OnStopConnectorFound;
			_playerReservePoints.TrafficLightFound += OnTrafficLightFound;
			// Polls every second until StopAllCoroutines, in NetDispose or OnDestroy.
			StartCoroutine(FindVehicleBehind());
		}

		protected void OnLaneInfoForcedUpdating(LaneChangedEventArgs laneChangedEventArgs)
		{
			// Without subscribers, the forced update leaves _currentLaneInfo unchanged.
			if (UpdatedLaneInfo != null)
			{
				_currentLaneInfo.Id = laneChangedEventArgs.Lane;
				_currentLaneInfo.Lane = _tsMainManager.lanes[laneChangedEventArgs.Lane];
				_currentLaneInfo.LaneDirection = laneChangedEventArgs.LaneDirection;
				_currentLaneInfo.AllowedVehicleTypes = GetVehicleTypesFromLaneInfo(_currentLaneInfo.Lane);
				// A connector index of -1 means the player is on the lane itself, so Connector
				// becomes null.
				_currentLaneInfo.Connector = laneChangedEventArgs.Connector != -1
					? _tsMainManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector]
					: null;
				UpdatedLaneInfo.Invoke(_currentLaneInfo);
			}
		}

		private void OnYieldConnectorFound(object sender, YieldConnectorEventArgs yieldConnectorEventArgs)
		{
		}

		protected void OnTrafficLightFound(object sender, TrafficLightEventArgs trafficLightEventArgs)
		{
			TrafficLightWatched?.Invoke(trafficLightEventArgs.TrafficLight);
		}

		protected void OnStopConnectorFound(object sender, StopConnectorEventArgs stopConnectorEventArgs)
		{
			StopWatched?.Invoke(stopConnectorEventArgs.Point);
		}

		protected void OnPointChanged(object sender, LaneChangedEventArgs laneChangedEventArgs)
		{
			// The reached point comes from the connector when the player is on one, otherwise from
			// the lane.
			TSPoints lanePoint = laneChangedEventArgs.Connector != -1
				? _tsMainManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].points[laneChangedEventArgs.Point]
				: _tsMainManager.lanes[laneChangedEventArgs.Lane].points[laneChangedEventArgs.Point];
			
			// The previous connector is looked up on the previous lane, and is null when the
			// player was not on a connector.
			TSLaneConnector previousConnector = laneChangedEventArgs.PreviousConnector != -1
				? _tsMainManager.lanes[laneChangedEventArgs.PreviousLane].connectors[laneChangedEventArgs.PreviousConnector]
				: null;

			_currentLaneInfo.Id = laneChangedEventArgs.Lane;
			_currentLaneInfo.Lane = _tsMainManager.lanes[laneChangedEventArgs.Lane];
			_currentLaneInfo.LaneDirection = laneChangedEventArgs.LaneDirection;
			_currentLaneInfo.AllowedVehicleTypes = GetVehicleTypesFromLaneInfo(_currentLaneInfo.Lane);
			_currentLaneInfo.Connector = laneChangedEventArgs.Connector != -1
				? _tsMainManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector]
				: null;
			OnNewNodeReached(_currentLaneInfo);
			
			// Only points held under a reservation id other than 0 and other than the player's own
			// are treated as taken by another car.
			if (lanePoint.reservationID != 0 && lanePoint.reservationID != _playerReservePoints.Id)
			{
				if (lanePoint.carwhoReserved != null)
				{
					if (previousConnector != null && _currentLaneInfo.Connector != null)
					{
						// Fires only when moving from one connector to another with a higher
						// priority value.
						if (PlacedInPriorityNode != null && _currentLaneInfo.Connector.priority > previousConnector.priority)
						{
							PlacedInPriorityNode(lanePoint);
						}
					}
					// Set whenever another car holds the point, regardless of the priority
					// comparison.
					_playerReservePoints.AllowedReserveAfterPriority = true;
				}
			}
			
			if (laneChangedEventArgs.Connector != -1)
			{
				// For example, with a 10-point connector, points 0 to 4 raise TrafficLightCrossed
				// and points 5 to 9 raise TrafficLightFinished.
				if (_tsMainManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].connectorReservedByTrafficLight)
				{
					//After this line the traffic light checkings (blockings, etc) should stop
					if (laneChangedEventArgs.Point <
					    _tsMainManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].points.Length *
					    0.5)
					{
						TrafficLightCrossed?.Invoke(_tsMainManager.lanes[laneChangedEventArgs.Lane].trafficLight);
					}
					
					//Once here, the vehicle has finished stopped and should continue to the next lane
					else
					{
						TrafficLightFinished?.Invoke(_tsMainManager.lanes[laneChangedEventArgs.Lane].trafficLight);
					}
				}
				// Point 1 raises StopCrossed and the last point raises StopFinished; other points
				// raise nothing.
				if (_tsMainManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].userForcedStop)
				{
					//After this line the stop checkings (speed, etc) should stop
					if (laneChangedEventArgs.Point == 1)
					{
						StopCrossed?.Invoke(_tsMainManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].points[laneChangedEventArgs.Point]);
					}
					//Once here, the vehicle has finished stopped and should continue to the next lane
					else if (_tsMainManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].points.Length - 1 == laneChangedEventArgs.Point)
					{
						StopFinished?.Invoke(_tsMainManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].points[laneChangedEventArgs.Point]);
					}
				}
			}
		}


		private void OnCompletedVehicleSpawned()
		{
			if (_playerFinder != null)
			{
				// After the user vehicle respawns, the finder is re-initialized on the lanes and
				// re-locates the vehicle.
				_playerFinder.Initialize(_tsMainManager);
				_playerFinder.VehicleRespawn();
			}
		}

		private void OnVehicleReady()
		{
			// Keeps the last vehicle's dynamics for CalculateVehicleLength; null is ignored so the
			// previous value stays.
			if (_vehicleService.LastVehicle == null) return;
			_lastVehicleQuery = _vehicleService.LastVehicle.Dynamics;
		}

		private void OnEmergencySpawn(List<GameObject> GOList)
		{
			GameObject emergencyVehicle = null;
			// A vehicle still parented to the emergency container has not been spawned yet.
			foreach (var go in GOList)
			{
				if (go.transform.parent == _emergencyContainer.transform)
				{
					emergencyVehicle = go;
					break;
				}
			}
			
			if (emergencyVehicle == null)
			{
				// When all are out, the spawner gives back its first emergency vehicle for reuse.
				emergencyVehicle = TrafficSpawner.RemoveFirstEmergencyVehicle();
			}

			// Deactivated while it is placed, then activated again once it sits in the spawned
			// container.
			emergencyVehicle.SetActive(false);
			TrafficSpawner.AddCarAtPositionWithRotation(emergencyVehicle.GetComponent<JALTALORTrafficAI>(), _targetposition.Value,
				_targetrotation.Value, _laneindex.Value, _pointindex.Value);
			emergencyVehicle.transform.parent = _spawnedEntitiesContainer.transform;
			TrafficSpawner.AddEmercencyVehicleToSpawned(emergencyVehicle);
			emergencyVehicle.SetActive(true);
		}

		private void OnTrainSpawn(GameObject train)
		{
			// Claims the first crossing whose lane is set and has no train yet; the trains of one
			// request batch are spread over different crossings.
			foreach (var levelCrossing in _levelCrossings)
			{
				if (levelCrossing.lane == -1 || _lanesWithTrains.Contains(levelCrossing.lane))
				{
					continue;
				}

				_lanesWithTrains.Add(levelCrossing.lane);
				
				var rot = Quaternion.LookRotation((_tsMainManager.lanes[levelCrossing.lane].points[1].point -
				                                                _tsMainManager.lanes[levelCrossing.lane].StartingPoint).normalized);
				// Only the yaw is kept, so the train stays level whatever the lane's slope.
				rot.eulerAngles = new Vector3(0, rot.eulerAngles.y, 0);
				// Placed 1 m above the lane start, and the crossing's lights are forced to red.
				TrafficSpawner.AddCarAtPositionWithRotation(train.GetComponent<JALTALORTrafficAI>(), _tsMainManager.lanes[levelCrossing.lane].StartingPoint + new Vector3(0, 1, 0), 
					rot , levelCrossing.lane, 0);
				UpdateStateTrafficLights(levelCrossing);
				foreach (var material in train.GetComponentsInChildren<MaterialDescriptor>())
				{
					CreatorTemplates.Instantiate(material.gameObject, Mode.Simulation);
				}
				break;
			}

			// The train is tracked even when no free crossing was left and it was not placed.
			_trains.Add(train);
			
			// Only the first train of a batch sets the lock and watches for the dead end.
			if (_lockTrain == false)
			{
				this._lockTrain = true;
				this._trainEndLane = train.GetComponent<JALTALORTrafficAI>();
				this._trainEndLane.DeadEndLaneReached += TrafficService_DeadEndLaneReached;
				// CancelInvoke without arguments cancels every pending Invoke on this component,
				// including a scheduled CreateTrafficJamDelayed.
				CancelInvoke();
				// Fallback unlock after 50 s in case the dead-end event never fires.
				Invoke("UnlockTrainEvent", 50f);
			}
		}

		public void UpdateStateTrafficLights(LevelCrossingDescriptor lcd)
		{
			// Every logic light whose id matches a graphic light under the crossing is set to red.
			foreach (var trafficLight in _trafficLightList)
			{
				foreach (var ltrafficLight in lcd.GetComponentsInChildren<GraphicTrafficLight>())
				{
					if(trafficLight._id == ltrafficLight.ID)
						trafficLight.tsTrafficLight.SetState(TSTrafficLight.LightType.Red);
				}
			}
		}

		private void TrafficService_DeadEndLaneReached(object sender)
		{
			// Unsubscribed before unlocking, so a repeated dead-end event does not unlock twice.
			this._trainEndLane.DeadEndLaneReached -= TrafficService_DeadEndLaneReached;
			this.UnlockTrainEvent();
		}

		public void UnlockTrainEvent()
		{
			// Also cancels the 50 s fallback when the unlock came from the dead end.
			CancelInvoke();
			
			if (!_lockTrain) return;
			
			foreach (var train in _trains)
			{
				train.SetActive(false);
			}
			
			_trains.Clear();
			
			// The lane list is cleared only once every crossing has had a train, so trains rotate
			// through the crossings.
			if (_lanesWithTrains.Count == _levelCrossings.Length)
			{
				_lanesWithTrains.Clear();
			}
			
			_lockTrain = false;
		}
		protected virtual void OnNewNodeReached(LaneInfo laneInfo)
		{
			NewNodeReached?.Invoke(laneInfo);
		}
		
		private List<TSLaneInfo.VehicleType> GetVehicleTypesFromLaneInfo(TSLaneInfo lane)
		{
			// Collects each enum value that EnumUtils.HasValue reports as present in the lane's
			// vehicleType.
			Array values = Enum.GetValues(typeof(TSLaneInfo.VehicleType));
			List<TSLaneInfo.VehicleType> listVehicleTypes = new List<TSLaneInfo.VehicleType>();
			for (int i = 0; i < values.Length; i++)
			{
				if (EnumUtils.HasValue(lane.vehicleType, values.GetValue(i)))
				{
					listVehicleTypes.Add((TSLaneInfo.VehicleType)values.GetValue(i));
				}
			}
			return listVehicleTypes;
		}

		private Nullable<Vector3> GetPositionInFrontOfCar(float distance)
		{
			int laneId = this._playerFinder.laneFound;
			int pointId = this._playerFinder.pointFound;
			float traveledD = 0.0f;

			// Walks forward segment by segment and stops on the first point at or past the
			// distance. For example, points 5 m apart and 12 m requested give 15 m, three points
			// ahead.
			while (traveledD < distance)
			{
				if (laneId < this._tsMainManager.lanes.Length && pointId < this._tsMainManager.lanes[laneId].points.Length - 1)
				{
					Vector3 segment = this._tsMainManager.lanes[laneId].points[pointId + 1].point -
					                  this._tsMainManager.lanes[laneId].points[pointId].point;
					traveledD += segment.magnitude;
					++pointId;
				}
				else if (pointId == this._tsMainManager.lanes[laneId].points.Length - 1)
				{
					// At a lane's last point, the first Straight connector leads to point 0 of its
					// next lane.
					for (int index = 0; index < this._tsMainManager.lanes[laneId].connectors.Length; ++index)
					{
						if (this._tsMainManager.lanes[laneId].connectors[index].direction == TSLaneConnector.Direction.Straight)
						{
							laneId = this._tsMainManager.lanes[laneId].connectors[index].nextLane;
							pointId = 0;
							break;
						}
					}
					// pointId still non-zero means no Straight connector exists, so no position is
					// returned.
					if (pointId != 0)
                        return new Nullable<Vector3>();
				}
			}

            return new Vector3?(this._tsMainManager.lanes[laneId].points[pointId].point);
		}

		private Nullable<Vector3> GetPositionBehindCar(float distance)
		{
			int laneId = this._playerFinder.laneFound;
			int pointId = this._playerFinder.pointFound;
			float traveledD = 0.0f;
			while (traveledD < distance)
			{
				// Walks back only within the current lane and stops at point 1, returning null
				// when the lane runs out before the distance.
				if (laneId < this._tsMainManager.lanes.Length && pointId > 1)
				{
					Vector3 segment = this._tsMainManager.lanes[laneId].points[pointId].point - this._tsMainManager.lanes[laneId].points[pointId - 1].point;
					traveledD += segment.magnitude;
					--pointId;
				}
				else
					return new Nullable<Vector3>();
			}
			return new Nullable<Vector3>(this._tsMainManager.lanes[laneId].points[pointId].point);
		}

		private void GetPositionAndRotationInFrontOf(float distance, out Vector3? position, out Quaternion? rotation)
		{
			var isInsideConnector = _playerFinder.connectorFound != -1;
			var laneId = this._playerFinder.laneFound;
			// Inside a connector, the walk starts at the lane's last point, so its first step
			// follows a Straight connector into the next lane.
			var pointId = isInsideConnector ? _tsMainManager.lanes[laneId].points.Length - 1 : this._playerFinder.pointFound;
			position = null;
			rotation = null;
			var dir = Vector3.zero;
			var traveledD = 0.0f;
			while (traveledD < distance)
			{
				if (laneId < this._tsMainManager.lanes.Length && pointId < this._tsMainManager.lanes[laneId].points.Length - 1)
				{
					dir = this._tsMainManager.lanes[laneId].points[pointId + 1].point -
					          this._tsMainManager.lanes[laneId].points[pointId].point;
					traveledD += dir.magnitude;
					++pointId;
				}
				else if (pointId == this._tsMainManager.lanes[laneId].points.Length - 1)
				{
					for (int index = 0; index < this._tsMainManager.lanes[laneId].connectors.Length; ++index)
					{
						if (this._tsMainManager.lanes[laneId].connectors[index].direction == TSLaneConnector.Direction.Straight)
						{
							laneId = this._tsMainManager.lanes[laneId].connectors[index].nextLane;
							pointId = 0;
							break;
						}
					}
					if (pointId != 0)
						return;
				}
			}
			position = this._tsMainManager.lanes[laneId].points[pointId].point;
			// The rotation follows the last segment walked, pointing in the lane's travel
			// direction.
			rotation = Quaternion.LookRotation(dir.normalized);
		}

		private void GetPositionAndRotationInFrontOf(float distance,
                out Vector3? position, out Quaternion? rotation, out int? pointindex, out int? laneindex, int explicitLane)
		{

			int laneId = this._playerFinder.laneFound;
			int pointId = this._playerFinder.pointFound;
			position = null;
			rotation = null;
			// Lane and point start at 0 rather than null, so on early returns callers detect
			// failure through the null position and rotation.
			laneindex = 0;
			pointindex = 0;
			
			// A stale point index beyond the lane's points returns with no result.
			if (pointId >= _tsMainManager.lanes[laneId].points.Length)
				return;

			// With an explicit lane, the walk starts at that lane's point nearest to the player's
			// current point.
			if (explicitLane != -1)
			{
                var nearestDistance = float.PositiveInfinity;
				var nearestPointId = 0;
				for (var p = 0; p < _tsMainManager.lanes[explicitLane].points.Length; p++)
				{
                    var offset = _tsMainManager.lanes[explicitLane].points[p].point -
					             _tsMainManager.lanes[laneId].points[pointId].point;
					if (offset.magnitude < nearestDistance)
					{
						nearestDistance = offset.magnitude;
						nearestPointId = p;
                    }
                }
                laneId = explicitLane;
                pointId = nearestPointId;

			}
			
			
			Vector3 dir = Vector3.zero;
			float traveledD = 0.0f;
			while (traveledD < distance)
			{
				if (laneId < this._tsMainManager.lanes.Length &&
				    pointId < this._tsMainManager.lanes[laneId].points.Length - 1)
				{

					dir = this._tsMainManager.lanes[laneId].points[pointId + 1].point -
					      this._tsMainManager.lanes[laneId].points[pointId].point;
					traveledD += dir.magnitude;
					++pointId;
				}
				else if (pointId == this._tsMainManager.lanes[laneId].points.Length - 1)
				{
					for (int index = 0; index < this._tsMainManager.lanes[laneId].connectors.Length; ++index)
					{
						if (this._tsMainManager.lanes[laneId].connectors[index].direction ==
						    TSLaneConnector.Direction.Straight)
						{
							laneId = this._tsMainManager.lanes[laneId].connectors[index].nextLane;
							pointId = 0;
							break;
						}
					}

					if (pointId != 0)
						return;
				}
			}


			// Rejects destination lanes shorter than 36 m and points already reserved by a car.
			if (_tsMainManager.lanes[laneId].totalDistance < _spawnDistanceMargin) return;
			if (_tsMainManager.lanes[laneId].points[pointId].carwhoReserved != null) return;
			position = this._tsMainManager.lanes[laneId].points[pointId].point;
			rotation = Quaternion.LookRotation(dir.normalized);
			laneindex = laneId;
			pointindex = pointId;
			// On success, the player's reserved points are released at once.
			coroutineService.StartCoroutine(this, _playerReservePoints.UnReservePointsImmediate());
		}


		private void GetPositionAndRotationBehind(float distance, out Vector3? position, out Quaternion? rotation)
		{
			int laneId = this._playerFinder.laneFound;
			int pointId = this._playerFinder.pointFound;
			float traveledD = 0.0f;
			Vector3 dir = Vector3.zero;
            position = null;
            rotation = null;

            while (traveledD < distance)
			{
				if (laneId < this._tsMainManager.lanes.Length && pointId > 1)
				{
                    // Each step measures the segment ending at the current point, then moves one
                    // point back.
                    dir = this._tsMainManager.lanes[laneId].points[pointId].point - this._tsMainManager.lanes[laneId].points[pointId - 1].point;
					traveledD += dir.magnitude;
					--pointId;
				}
				else
					return;
			}
			position = new Vector3?(this._tsMainManager.lanes[laneId].points[pointId].point);
			// The segment runs from the earlier to the later point, so the rotation faces the
			// lane's travel direction.
			rotation = new Quaternion?(Quaternion.LookRotation(dir.normalized));
		}


		private void GetPositionAndRotationBehind(float distance,
			out Vector3? position, out Quaternion? rotation, out int? pointindex, out int? laneindex)
		{
			int laneId = this._playerFinder.laneFound;
			int pointId = this._playerFinder.pointFound;
			float traveledD = 0.0f;
			Vector3 dir = Vector3.zero;
			position = null;
			rotation = null;
			pointindex = null;
			laneindex = null;

			while (traveledD < distance)
			{
				if (laneId < this._tsMainManager.lanes.Length && pointId > 1)
				{
					dir = this._tsMainManager.lanes[laneId].points[pointId].point -
					      this._tsMainManager.lanes[laneId].points[pointId - 1].point;
					traveledD += dir.magnitude;
					--pointId;
				}
				else
					return;
			}
			position = new Vector3?(this._tsMainManager.lanes[laneId].points[pointId].point);
			rotation = new Quaternion?(Quaternion.LookRotation(dir.normalized));
			laneindex = laneId;
			// The returned point is one ahead of the point where the vehicle is placed.
			pointindex = pointId + 1;
		}

		private void GetPositionAndRotationCrossEntity(float distance, out Vector3? position, out Quaternion? rotation,
			float lateraldistance = 5f)
		{
			int laneId = this._playerFinder.laneFound;
			int pointId = this._playerFinder.pointFound;
			position = null;
			rotation = null;

			Vector3 dir = Vector3.zero;
			Vector3 pos = Vector3.zero;
			
			float traveledD = 0.0f;
            float traveledDAfterSegment = 0f;
			// No crossing entity is placed while the player is on a connector.
			if (this._playerFinder.connectorFound != -1)
				return;
			while (traveledD < distance)
			{
				if (laneId < this._tsMainManager.lanes.Length &&
				    pointId < this._tsMainManager.lanes[laneId].points.Length - 1)
				{
					dir = this._tsMainManager.lanes[laneId].points[pointId + 1].point -
					      this._tsMainManager.lanes[laneId].points[pointId].point;
					// The position is interpolated inside the segment. For example, after 48 m
					// walked, an 8 m segment and 50 m requested, it lands 2 m past the segment
					// start.
					if (distance <= traveledD + dir.magnitude)
                    {
                        traveledDAfterSegment = distance - traveledD;
                        pos = this._tsMainManager.lanes[laneId].points[pointId].point +
                              dir.normalized * traveledDAfterSegment;
						break;
					}
					else traveledD += dir.magnitude;
					++pointId;
				}
				else if (pointId == this._tsMainManager.lanes[laneId].points.Length - 1)
				{
					for (int index = 0; index < this._tsMainManager.lanes[laneId].connectors.Length; ++index)
					{
						if (this._tsMainManager.lanes[laneId].connectors[index].direction ==
						    TSLaneConnector.Direction.Straight)
						{
							laneId = this._tsMainManager.lanes[laneId].connectors[index].nextLane;
							pointId = 0;
							break;
						}
					}
					if (pointId != 0)
						return;
				}
			}
			
			// Cross(up, dir) is horizontal and points to the right of the travel direction; for
			// dir along +z it is +x.
			var direction = Vector3.Cross(Vector3.up, dir).normalized;
			
			Vector3 forward = _vehicleService.MainVehicle.Dynamics.VehicleTransform.Forward;
			Vector3 mainVehiclePosition = _vehicleService.MainVehicle.Dynamics.VehicleTransform.Position;
			Vector3 posRelativeToPlayer =
				_tsMainManager.lanes[_playerFinder.laneFound]
					.points[_playerFinder.pointFound].point - mainVehiclePosition;

			float dot = Vector3.Dot(posRelativeToPlayer, forward);
			// When the finder's point lies behind the vehicle (dot below -0.3), the position moves
			// ahead by the finder's distance to that point.
			if (dot < -0.3)
				pos += dir.normalized * _playerFinder.CurrentDistanceToPoint;

			position = pos + direction * lateraldistance;
			// The entity sits lateraldistance to the right of the lane and faces back across it.
			rotation = Quaternion.LookRotation(direction * -1);
		}

		private void SetTrafficIntensity()
		{
			string trafficIntensity;
			if (_contextService.OriginalExerciseParameteres.TryGetValue("TRAFFIC_INTENSITY",
				out trafficIntensity))
			{
				// Parsed with the invariant culture, matching the "0.00" dot format written by
				// SetTrafficIntensity(float); a non-numeric value throws FormatException. The
				// property setter also runs SetTrafficIntensity(float) before Amount is recomputed
				// below.
				this.TrafficIntensity = float.Parse(trafficIntensity, global::System.Globalization.NumberStyles.Float, global::System.Globalization.CultureInfo.InvariantCulture);
				string scenary;
				if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scenary))
				{
					var scenarioValue = _configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(scenary));
					// Scales the total number of cars, the same way as the property setter above.
					TrafficSpawner.Amount = scenarioValue.HasTraffic.Equals("1")
						? Mathf.RoundToInt(TrafficSpawner.totalAmountOfCars * Mathf.Clamp(this.TrafficIntensity, 0f, 1f))
						: 0;
				}
			}
		}


		protected IEnumerator FindVehicleBehind()
		{
                var waitFor1s = new WaitForSeconds(1f);
			TSLaneInfo actualLane;
			int actualLaneId;
			while (true)
			{
                if (_tsMainManager.lanes == null)
                {
                    yield return waitFor1s;
                    continue;
				}
                // The check is skipped for a second while the player is off the lanes or the lane
                // has no first connector.
                if (_playerFinder.laneFound < 0 || _tsMainManager.lanes[_playerFinder.laneFound].connectors.Length == 0 || _tsMainManager.lanes[_playerFinder.laneFound].connectors[0] == null)
                {
                    yield return waitFor1s;
                    continue;
				}
				
                actualLaneId = _playerFinder.laneFound;
				actualLane = _tsMainManager.lanes[actualLaneId];
				int actualPointId = _playerFinder.pointFound;
				float distance = 0;
				TSPoints point = null;
				// Walks back from the player's point, adding each segment's length before checking
				// its earlier point for a reserving car.
				for (int i = actualPointId; i > 0; i--)
				{
					if (actualLane.points.Length > i - 1)
					{
						point = actualLane.points[i - 1];
						if (_tsMainManager.lanes.Length > actualLaneId && actualLane.points.Length > i)
						{
							distance += 
								(actualLane.points[i].point - point.point).magnitude;
                            
							if (point != null && point.carwhoReserved != null)
							{
								TSTrafficAI carwhoReserved = point.carwhoReserved;
								TrafficVehicleData data = new TrafficVehicleData(
									carwhoReserved.myVehicleType, carwhoReserved.CarSpeed,
									carwhoReserved.carDepth, carwhoReserved.carHeight);
								// The first reserving car found is reported with the distance
								// walked, plus whether it is an emergency vehicle.
								var eventArgs = new VehicleAroundEventsArg(data, distance, carwhoReserved.currenPoint);
								eventArgs.IsEmergencyCar = carwhoReserved.GetComponent<TrafficVehicleType>()
									? carwhoReserved.GetComponent<TrafficVehicleType>().IsEmergencyVehicle()
									: false;
								Action<VehicleAroundEventsArg> handler = VehicleBehind;
								if (handler != null)
								{
									VehicleBehind?.Invoke(eventArgs);
								}

								break;
							}

							// The search keeps going only while under 10 m. For example, with 4 m
							// segments it checks three points, reaches 12 m and stops.
							if (distance < 10.0f)
								point = null;
							else
								break;
						}

					}
				}

				yield return new WaitForSeconds(1f);
			}
		}

		public TSLaneConnector GetConnectorBetweenLanes(TSLaneInfo originLane, TSLaneInfo endLane)
		{
			for (int i = 0; i < originLane.connectors.Length; i++)
			{
				int laneIndex = originLane.connectors[i].nextLane;

				// Lanes are compared by reference, so only the same TSLaneInfo object matches.
				if (_tsMainManager.lanes[laneIndex] == endLane)
					return originLane.connectors[i];
			}

			return null;
		}
		
			public void SpawnVehicleForOvertaking(float distance = 10f)
		{
			// The distance argument is replaced by the Easy difficulty distance.
			distance = this.GetDistanceByDifficulty(TDifficulty.Easy);
			GetPositionAndRotationInFrontOf(distance, out _targetposition,  out _targetrotation, out _pointindex, out _laneindex, -1);
			// The exact comparison rejects lanes whose type is motorbike alone.
			if ((_targetposition != null && _targetrotation != null) && (_laneindex != null && _pointindex != null && _tsMainManager.lanes[(int)_laneindex].vehicleType != TSLaneInfo.VehicleType.motorbike))
			{
				EnableOvertakingVehicle(_overtakingVehicle);
			}
			else
				SendError(NetError.TRAFFIC_ENTITIES);
		}
		
		public void SpawnSlowVehicle(float distance = 10f)
		{
			distance = this.GetDistanceByDifficulty(TDifficulty.Easy);
			GetPositionAndRotationInFrontOf(distance, out _targetposition,  out _targetrotation, out _pointindex, out _laneindex, -1);
			if ((_targetposition != null && _targetrotation != null) && (_laneindex != null && _pointindex != null && _tsMainManager.lanes[(int)_laneindex].vehicleType != TSLaneInfo.VehicleType.motorbike))
			{
				_trafficVehicleFactoryService.Create(TrafficVehicleInfo.Id.Mixta3CX, OnSlowVehicleSpawn);
			}
		}

		private void OnSlowVehicleSpawn(GameObject gameObject)
		{
			// Reads the target fields when the callback runs, so they must still hold the values
			// SpawnSlowVehicle set.
			gameObject.SetActive(false);
			TrafficSpawner.AddCarAtPositionWithRotation(gameObject.GetComponent<JALTALORTrafficAI>(), _targetposition.Value,
				_targetrotation.Value, _laneindex.Value, _pointindex.Value);
			gameObject.transform.parent = _spawnedEntitiesContainer.transform;
			gameObject.SetActive(true);
			gameObject.GetComponent<TrafficParticleEmmiter>().Initialize();
		}
		
		private void EnableOvertakingVehicle(GameObject go)
		{
			go.SetActive(false);
			go.GetComponent<TSTrafficAI>().players.Clear();
			go.GetComponent<TSTrafficAI>().fullStop = false;
			if(ObjectUtil.IsNotNull(go.GetComponent<TSTrafficAI>().NavigateToWaypoints))go.GetComponent<TSTrafficAI>().NavigateToWaypoints.UnreserveAll(true, false);
			// Capped at 80 percent of the lane's localized limit; a 50 lane gives 40, so the user
			// can overtake it.
			go.GetComponent<TSTrafficAI>()._maxCarSpeed = _tsMainManager.lanes[(int)_laneindex].localizedMaxSpeed * 0.8f;
			TrafficSpawner.AddCarAtPositionWithRotation(go.GetComponent<JALTALORTrafficAI>(), _targetposition.Value,
				_targetrotation.Value, _laneindex.Value, _pointindex.Value);
			go.transform.parent = _spawnedEntitiesContainer.transform;
			go.SetActive(true);
			TrafficSpawner.AddOvertakingVehicleToSpawned(go, _entitiesPool);
		}

		private void EnableJamVehicle(GameObject go)
		{
			// Jammed vehicles drive at 10 with the jammed flag set, until OnSiren switches them to
			// the police emergency behaviour.
			go.GetComponent<JALTALORTrafficAI>()._maxCarSpeed = 10;
			go.GetComponent<JALTALORTrafficAI>().jammed = true;
			_jamVehicles.Add(go);
			TrafficSpawner.AddCarAtPositionWithRotation(go.GetComponent<JALTALORTrafficAI>(), _targetposition.Value,
				_targetrotation.Value, _laneindex.Value, _pointindex.Value);
			
			//Si no tiene carril izquierdo, se pone al medio o a la derecha si tiene
			if (_tsMainManager.lanes[(int) _laneindex].laneLinkLeft == -1 &&
			    _tsMainManager.lanes[(int) _laneindex].laneLinkRight != -1)
				go.GetComponent<JALTALORTrafficAI>().offset = -1;
			else
				go.GetComponent<JALTALORTrafficAI>().offset = 1;
			// Navigation state is rebuilt for the target lane, as if the vehicle had just started
			// on it.
			TSNavigation tsNavigation = go.GetComponent<TSNavigation>();
			tsNavigation.waypoints = _tsMainManager.lanes[(int) _laneindex].points;
			tsNavigation.wasTravelingOnConnector = false;
			tsNavigation.travelingOnConector = false;
			tsNavigation.lastLane = go.GetComponent<TSNavigation>().currentLane;
			tsNavigation.lastWaypoints = go.GetComponent<TSNavigation>().waypoints;
			tsNavigation.lastLaneIndex = ((int)_laneindex);
			tsNavigation.RelativeWaypointPosition = Vector3.zero;
			tsNavigation.RelativeWaypointPositionOnCar = Vector3.zero;
			tsNavigation.relativeWPosMagnitude = 0;
			tsNavigation.EnableCalculations(true);
			tsNavigation.selectedConnector = 0;
			tsNavigation.lastSelectedConnector = null;
			tsNavigation.starting = true;
			tsNavigation.AddNextTrackToPath();
			// Occupancy is a percentage of the lane's length. For example, a 4.5 m vehicle on a
			// 150 m lane adds Round(3) = 3.
			tsNavigation.lanes[go.GetComponent<TSNavigation>().currentLane].totalOcupation +=
				Mathf.Round((tsNavigation.CarOcupationLenght / tsNavigation.lanes[tsNavigation.currentLane].totalDistance) *
				            100);
			tsNavigation.AddOcupiedLane(go.GetComponent<TSNavigation>().currentLane);
			tsNavigation.GetLaneMaxSpeed();
		}

		public void CreateTrafficJam()
		{
			// All traffic is removed and previous jam vehicles reset before the new jam is built
			// 0.2 s later.
			TrafficSpawner.RemoveAllCars();
			ResetJamVehicles();
			_jamVehicles.Clear();
			jamVehicleCount = 0;
			// Invoked by name; a train spawn or unlock calling CancelInvoke before it runs cancels
			// it.
			Invoke("CreateTrafficJamDelayed", 0.2f);
		}

		private void CreateTrafficJamDelayed()
		{
			float distance = 20.0f;
			// The jam starts 20 m ahead of the player.
			GetPositionAndRotationInFrontOf(distance, out _targetposition,  out _targetrotation, out _pointindex, out _laneindex, -1);

			if (_targetposition == null || _targetrotation == null)
			{
				SendError(NetError.TRAFFIC_ENTITIES);
				return;
			}
			
			populatedLanes.Clear();


			// If the start falls within the last 20 points, the jam moves to point 0 of the first
			// connector's next lane. For example, with 100 points the limit is 80, so point 85
			// moves on.
			var limit = _tsMainManager.lanes[(int) _laneindex].points.Length - 20;
			if (limit < _pointindex)
			{
				_laneindex = _tsMainManager.lanes[(int) _laneindex].connectors[0].nextLane;
				_pointindex = 0;
			}
			
			PopulateLane((int)_laneindex);
			
			// PopulateLane placed the vehicles; they are deactivated here so CoroutineSpawn can
			// show them one by one.
			ResetJamVehicles();
			StartCoroutine(CoroutineSpawn());
			OnTrafficJamCreated?.Invoke();
		}

		private IEnumerator CoroutineSpawn()
		{
			// Activates from the last placed vehicle back to the first, 0.05 s apart.
			for (int i = jamVehicleCount - 1; i >= 0; i--)
			{
				_jamVehicles[i].gameObject.SetActive(true);
				yield return new WaitForSeconds(0.05f);
			}
		}
		public void PopulateLane(int lane)
		{
			float distance = 20.0f;
			int firstLane = lane;
			int counter = 0;
			bool firstset = false;
			while (lane != -1)
			{
				// At most 8 lane passes per jam.
				if (counter++ >= 8)
					return;
				// Four vehicles per lane, each further along the lane than the last; each failed
				// placement sends its own error.
				for (int i = 0; i < 4; i++)
				{
					GetPositionAndRotationJam();

					if ((_targetposition != null && _targetrotation != null) && (_pointindex != null &&
					     _playerFinder.CurrentDistanceToPoint <= 36f &&
					     _tsMainManager.lanes[lane].vehicleType != TSLaneInfo.VehicleType.motorbike))
					{
						// The vehicle comes from the spawner's pool, at the index it returns.
						int nextCarIndex = this.TrafficSpawner.GetNextCarFarIndexNotPedestrian();
						EnableJamVehicle(this.TrafficSpawner.trafficCars[nextCarIndex].gameObject);
						jamVehicleCount++;
					}
					else
						SendError(NetError.TRAFFIC_ENTITIES);
				}

				populatedLanes.Add(lane);
				// Right-linked lanes are filled first. Once none is left, the walk returns to the
				// first lane and continues left. For example, lanes A, right B and left C give
				// passes A, B, C and 12 vehicles.
				if (!firstset)
				{
					if (_tsMainManager.lanes[lane].laneLinkRight != -1
					    && !populatedLanes.Contains(_tsMainManager.lanes[lane].laneLinkRight))
					{
						_laneindex = lane;
						// The start on the neighbour lane is its point nearest to the player's
						// point, 20 m ahead.
						GetPositionAndRotationInFrontOf(distance, out _targetposition,  out _targetrotation, out _pointindex, out _laneindex, _tsMainManager.lanes[lane].laneLinkRight);

						lane = _tsMainManager.lanes[lane].laneLinkRight;
						continue;
					}
					else
					{
						firstset = true;
						lane = firstLane;
					}
				}

				if (_tsMainManager.lanes[lane].laneLinkLeft != -1 && !populatedLanes.Contains(_tsMainManager.lanes[lane].laneLinkLeft))
				{
					_laneindex = lane;
					GetPositionAndRotationInFrontOf(distance, out _targetposition,  out _targetrotation, out _pointindex, out _laneindex, _tsMainManager.lanes[lane].laneLinkLeft);

					lane = _tsMainManager.lanes[lane].laneLinkLeft;
				}
				else
					return;

			}
		}

		private void GetPositionAndRotationJam()
		{
			// At the lane's last point the target stays unchanged.
			if (_tsMainManager.lanes[(int) _laneindex].points.Length == _pointindex + 1)
				return;

			Vector3 dir = _tsMainManager.lanes[(int) _laneindex].points[(int) _pointindex + 1].point -
			              _tsMainManager.lanes[(int) _laneindex].points[(int) _pointindex].point;
			int counter = 0;
			// Advances up to 4 points until the span from the start exceeds 6 m or the lane ends.
			// For example, with 10 m spacing the target is the next point; with 2 m spacing it is
			// 5 points ahead, 10 m.
			for (counter = 1; counter < 5; counter++)
			{
				if (dir.magnitude > 6.0f ||
				    _tsMainManager.lanes[(int) _laneindex].points.Length == _pointindex + counter + 1)
					break;

				dir = _tsMainManager.lanes[(int) _laneindex].points[(int) _pointindex + counter].point -
				      _tsMainManager.lanes[(int) _laneindex].points[(int) _pointindex].point;
			}

			_targetposition =
				_tsMainManager.lanes[(int) _laneindex].points[(int) _pointindex + counter].point;
			_targetrotation = Quaternion.LookRotation(dir.normalized);
			_pointindex += counter;
		}

		private void OnSiren(InputEventData inputEventData)
		{
			// The siren only affects vehicles of the current jam.
			foreach (var go in _jamVehicles)
			{
				go.GetComponent<JALTALORTrafficAI>().SetPoliceEmergency();
			}
		}

		private void ResetJamVehicles()
		{
			foreach (var go in _jamVehicles)
			{
				// Clears the players list and full stop, releases reservations, then deactivates
				// each vehicle so it can be placed again.
				go.GetComponent<TSTrafficAI>().players.Clear();
				go.GetComponent<TSTrafficAI>().fullStop = false;
				if(ObjectUtil.IsNotNull(go.GetComponent<TSTrafficAI>().NavigateToWaypoints))go.GetComponent<TSTrafficAI>().NavigateToWaypoints.UnreserveAll(true, false);
				go.SetActive(false);
			}
		}

		#endregion

		#region Traffic Light Lane Re-Built
		public void InitializeLightsManager()
		{
			_trafficLightList =
				GameObject.FindObjectsOfType<LogicTrafficLight>();
            
			var graphicTrafficLights = GameObject.FindObjectsOfType<GraphicTrafficLight>();
			var graphicTrafficlightsDictionary = new Dictionary<int, GraphicTrafficLight>();
                
			for (int i = 0; i < graphicTrafficLights.Length; i++)
			{
				// Dictionary.Add throws ArgumentException when two graphic lights share an ID.
				graphicTrafficlightsDictionary.Add(
					graphicTrafficLights[i].ID, graphicTrafficLights[i]);
			}
			for (int i = 0; i < _trafficLightList.Length; i++)
			{
				// A logic light with no graphic light of the same id is not initialized.
				if (graphicTrafficlightsDictionary.TryGetValue(_trafficLightList[i]._id, out var graphicTrafficlight))
					_trafficLightList[i].InitializeTrafficLight(graphicTrafficlight);
			}

			// Every TSTrafficLight in the scene is initialized, whether or not it matched a
			// graphic light.
			TSTrafficLight[] lights = GameObject.FindObjectsOfType<TSTrafficLight>();
			for (int i = 0; i < lights.Length; i++)
			{
				lights[i].Initialize();
			}

			graphicTrafficLights = null;
			graphicTrafficlightsDictionary.Clear();
			graphicTrafficlightsDictionary = null;
		}
		#endregion

		private void LocalizeSpeeds()
		{
			var data = _localizationService.GetSetting<TrafficSpeedsSetting>();
			if (ObjectUtil.IsNull(data))
			{
				// Without a localized speed setting, each lane keeps its maxSpeed truncated to an
				// int.
				for (int i = 0; i < _tsMainManager.lanes.Length; i++)
					_tsMainManager.lanes[i].localizedMaxSpeed = (int) _tsMainManager.lanes[i].maxSpeed;
			}
			else
			{
				Dictionary<int,int> speeds = new Dictionary<int,int>();
				foreach (var speedData in data.speeds)
				{
					// Maps a speed id to the localized speed; duplicate ids in the setting throw
					// ArgumentException.
					speeds.Add(speedData.id, speedData.speed);
				}

				for (int i = 0; i < _tsMainManager.lanes.Length; i++)
				{
					// The lane's truncated maxSpeed is the lookup key. For example, maxSpeed 50
					// with an entry {50 to 30} gives 30; a missing key keeps 50.
					if (speeds.ContainsKey((int) _tsMainManager.lanes[i].maxSpeed))
						_tsMainManager.lanes[i].localizedMaxSpeed =
							speeds[(int) _tsMainManager.lanes[i].maxSpeed];
					else
						_tsMainManager.lanes[i].localizedMaxSpeed = (int) _tsMainManager.lanes[i].maxSpeed;
				}
			}
		}

		private bool HasTrafficLanes()
		{
			string scenery;
			if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scenery))
			{
				// First throws when no configured value matches the scenario; a missing SCENARIO
				// parameter returns false.
				TellaDor.Configuration.ExerciseParamValue scenarioValue = _configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(scenery));
				return scenarioValue.HasTrafficLanes.Equals("1");
			}

			return false;
		}

		private bool ScenaryHasTraffic()
		{
			string scene;
			if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
			{
				// Same lookup as HasTrafficLanes, reading the HasTraffic flag.
				TellaDor.Configuration.ExerciseParamValue scenarioValue = _configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(scene));
				return scenarioValue.HasTraffic.Equals("1");
			}
			
			return false;;
		}

		private bool HasCrossingEntities()
		{
			string scene;
			if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
			{
				// Same lookup, reading the HasCrossingEntities flag.
				TellaDor.Configuration.ExerciseParamValue scenarioValue = _configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(scene));
				return scenarioValue.HasCrossingEntities.Equals("1");
			}

			return false;
		}
		
		private bool HasArmyEvents()
		{
			// TryGetValue writes straight into the field, which InitializeSimulationMode then
			// assigns again with the returned value.
			return _configuration.TryGetValue("Product_Has_ArmyEvents", out hasArmyEvents) ? hasArmyEvents : false;
		}

        /// <summary>
        /// Both are set only in InitializeSimulationMode; in other modes they stay false, so the
        /// guarded spawn methods return early.
        /// </summary>
        private bool hasCrossingEntities = false;
        private bool hasArmyEvents = false;
	}
}
