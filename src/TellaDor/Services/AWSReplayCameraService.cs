/*
 * Runs the in-scene cameras during a replay, on top of the base camera service. Zenject calls
 * ResolveDependencies, which subscribes to replay object spawns and to the replay service's ready
 * event. InitializeInScene then loads settings, builds the setting and behaviour maps, applies the
 * configured overrides and starts the WaitForCamera coroutine. Each spawned replay object either
 * supplies the camera pivot descriptor or contributes its pivots. Once the descriptor or the
 * replay service is ready, the coroutine creates the PI and PO driving replay cameras on one
 * shared driving pivot and announces the service as ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zenject;
using TellaDor.Configuration;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.VR;
using Perception;
using TellaDor.Services.SceneryService;
using VehicleDynamics;
using VehicleFactory;
using TellaDor.Services.ProductService;
using TellaDor.Services.EnvironmentService;

namespace TellaDor.Services
{
	public class AWSReplayCameraService : AWSPIPOCameraService
	{
		private const string logTag = "AWSReplayCameraService";

		private IGameObjectCreationService _gameObjectCreationService = null;
		private Replay.ISceneReplayService replayService = null;

		/// <summary>
		/// The spawn handler sets descriptorReady when a CameraPivotDescritor appears, and
		/// HandleOnServiceReady sets replayReady. WaitForCamera polls both flags.
		/// </summary>
		private bool descriptorReady = false;
		private bool replayReady = false;

		/// <summary>
		/// Built from the exercise configuration in InitializeInScene and passed to every
		/// CreateCamera call, so CreateDrivingCamera must not run before initialization.
		/// </summary>
		private CamParams camParams = null;

		#region IService implementation
		public override string ServiceName
		{
			get {
				return "TellaDor.Services.AWSReplayCameraService";
			}
		}
		#endregion

		#region IAWSCameraService implementation
		/// <summary>
		/// Subscriptions are forwarded to the base class event, so the handlers are stored and
		/// raised there, not in this class.
		/// </summary>
		public override event CameraPivotChanged OnCameraPivotChanged
		{
			add {
				base.OnCameraPivotChanged += value;
			}
			remove {
				base.OnCameraPivotChanged -= value;
			}
		}

		public override event LogicCameraCreated OnCameraCreated;

		public override event ServiceReady OnServiceReady;

		public override event ServiceInitializationFailed OnServiceFailed;
		#endregion

		/// <summary>
		/// Everything except the debug buttons, the object creation service and the replay service
		/// goes straight to the base. The two subscriptions made here must exist before replay
		/// objects spawn or the replay becomes ready; otherwise the readiness flags are never set.
		/// </summary>
		[Inject]
		public void ResolveDependencies(IProductService productService,
		                               [InjectOptional]IVehicleFactoryService vehicleFactoryService,
		                               [InjectOptional]IVehicleService vehicleService,
		                               IConfiguration configuration,
		                               IAWSCameraSystem cameraSystem,
		                               PivotHandler pivotHandler,
		                               IEnvironmentService environmentService,
		                               LogicCameraSetting[] drivingCameraSettings,
		                               AbstractCameraBehaviourData[] cameraBehaviourData,
		                               INetworkMessageService networkService,
		                               [InjectOptional]DebugPIButtons debugpibuttons,
		                               IGameObjectCreationService gameObjectCreationService,
		                               Replay.ISceneReplayService sceneReplayService,
									   ISceneryService sceneryService,
		                               IGlobalVRService globalVrService,
		                               [InjectOptional] RenderTexture passengerCamera,
		                               [InjectOptional] ISpecialScreenService specialScreenService,
		                               [Inject] IGlobalCameraService globalCameraService)
		{
			base.ResolveDependencies(productService, vehicleFactoryService, vehicleService, configuration, cameraSystem, pivotHandler, environmentService, drivingCameraSettings, cameraBehaviourData, networkService, sceneryService, globalVrService, passengerCamera, specialScreenService, globalCameraService);

			// DEBUG PIButtons
			if(debugpibuttons != null) debugpibuttons.POCameraService = this;

			_gameObjectCreationService = gameObjectCreationService;
			_gameObjectCreationService.OnReplayGameObjectSpawn += HandleOnReplayGameObjectGameObjectCreation;

			replayService = sceneReplayService;
			sceneReplayService.OnServiceReady += HandleOnServiceReady;
		}

		/// <summary>
		/// The handler unsubscribes itself first, so the flag is set once even if the replay
		/// service raises its ready event again.
		/// </summary>
		void HandleOnServiceReady (IService service)
		{
			service.OnServiceReady -= HandleOnServiceReady;
			replayReady = true;
		}

		public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
		{
			// A true result aborts initialization after reporting SERVICE_ALREADY_RUNNING. No
			// settings are loaded and no coroutine starts.
			if (CheckInstance()) {
				if (OnServiceFailed != null) {
					OnServiceFailed(this, ServiceException.Code.OTHER, ServiceMessage.SERVICE_ALREADY_RUNNING,
					                string.Format ("Service {0} has been instanced twice", ServiceName));
				}
				return;
			}

			CameraSceneryScenerySetting = _configuration.GetSetting<CameraScenerySetting> ();
			LogicCamerasConfigurableSetting = _configuration.GetSetting<LogicCamerasConfigurableSetting> ();

			camParams = new CamParams (exerciseConfiguration);

			// initializing the cameras, defining each camera's configuration and the 2 external camera
			InitializeSettingsAndBehaviours ();
			// Each of the four optional configured settings overwrites the entry of the same type
			// built from the injected array. A null setting keeps the injected entry.
			if (LogicCamerasConfigurableSetting.PICameraSetting != null) {
				settingsByType [LOGIC_CAMERAS.PI_EXTERNAL] = LogicCamerasConfigurableSetting.PICameraSetting;
			}
			if (LogicCamerasConfigurableSetting.POCameraSetting != null) {
				settingsByType [LOGIC_CAMERAS.PO_EXTERNAL] = LogicCamerasConfigurableSetting.POCameraSetting;
			}
			if (LogicCamerasConfigurableSetting.PIReplayDrivingCameraSetting != null) {
				settingsByType [LOGIC_CAMERAS.PI_DRIVING_REPLAY] = LogicCamerasConfigurableSetting.PIReplayDrivingCameraSetting;
			}
			if (LogicCamerasConfigurableSetting.POReplayDrivingCameraSetting != null) {
				settingsByType [LOGIC_CAMERAS.PO_DRIVING_REPLAY] = LogicCamerasConfigurableSetting.POReplayDrivingCameraSetting;
			}

			CloneView = true;

			// Camera creation is deferred to the coroutine because the replay objects and their
			// pivots arrive later through the spawn event.
			StartCoroutine (WaitForCamera ());
		}

		/// <summary>
		/// Both maps are rebuilt from the injected arrays. When two entries share a key, the later
		/// one in the array wins, because the indexer overwrites.
		/// </summary>
		protected override void InitializeSettingsAndBehaviours()
		{
			// Behaviours
			behaviourByType = new Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData> (_cameraBehaviourData.Length);
			for (int i = 0; i < _cameraBehaviourData.Length; ++i) {
				AbstractCameraBehaviourData data = _cameraBehaviourData [i];
				behaviourByType [data.Behaviour] = data;
			}
			// Camera settings
			settingsByType = new Dictionary<LOGIC_CAMERAS, LogicCameraSetting> (_drivingCameraSettings.Length);
			for (int i = 0; i < _drivingCameraSettings.Length; ++i) {
				LogicCameraSetting setting = _drivingCameraSettings [i];
				settingsByType [setting.CameraType] = setting;
			}

		}

		IEnumerator WaitForCamera()
		{
			// Checks every half second and exits as soon as either flag is true; it does not wait
			// for both. If neither is ever set, the coroutine keeps waiting and the service never
			// reports ready.
			while (!descriptorReady && !replayReady) {
				yield return new WaitForSeconds (0.5f);
			}

			CreateDrivingCamera ();

			if (OnCameraCreated != null) {
				OnCameraCreated ();
			}

			// The service is marked ready only after both cameras exist and OnCameraCreated has
			// fired.
			IsServiceReady = true;

			if (OnServiceReady != null) {
				OnServiceReady (this);
			}
		}

		public override void CreateDrivingCamera()
		{					
			// The dictionary indexer throws KeyNotFoundException if no setting exists for a
			// driving replay type. The cast throws if the camera system returns something other
			// than a LogicCamera.
			mainCamera = (LogicCamera)_cameraSystem.CreateCamera (settingsByType [LOGIC_CAMERAS.PI_DRIVING_REPLAY], camParams);
			poCamera = (LogicCamera)_cameraSystem.CreateCamera (settingsByType [LOGIC_CAMERAS.PO_DRIVING_REPLAY], camParams);

			// One pivot is fetched and shared, so both cameras attach to the same driving
			// position.
			Pivot drivingPivot = NextPivot (PIVOT_TYPE.DRIVING);

			ChangeBehaviour (mainCamera, CAMERA_BEHAVIOUR.PARENT, drivingPivot.gameObject, drivingPivot, PIVOT_TYPE.DRIVING);
			ChangeBehaviour (poCamera, CAMERA_BEHAVIOUR.PARENT, drivingPivot.gameObject, drivingPivot, PIVOT_TYPE.DRIVING);

			mainCamera.EnableInstancedCameras (true);
			poCamera.EnableInstancedCameras (true);
		}


		void HandleOnReplayGameObjectGameObjectCreation (GameObject createdObject)
		{
			CameraPivotDescritor descriptor = createdObject.GetComponent<CameraPivotDescritor> ();
			// changement target cameras
			if (descriptor != null) {
				descriptorReady = true;
				freeCameraTarget = descriptor.gameObject;
			}
			else {
				// GetComponentsInChildren also inspects createdObject itself, so a Pivot on the
				// root object counts.
				Pivot[] pivots = createdObject.GetComponentsInChildren<Pivot> ();
				// Objects with no Pivot in their hierarchy are ignored. Objects with one or more
				// have their pivots added.
				if (pivots != null && pivots.Length > 0) {
	                AddPivots (createdObject);
				}
			}

		}


		public override void ChangeToLocalDrivingCamera(APPLY_ON_CAMERA applyOnCamera)
		{
			// The pivot is fetched before checking which cameras apply, so NextPivot runs even
			// when applyOnCamera selects neither camera.
			Pivot drivingPivot = NextPivot (AWSCamera.PIVOT_TYPE.DRIVING);

			SetDrivingCameraRenderMode (applyOnCamera);

			// For example, a value holding both PI_CAMERA and PO_CAMERA reparents mainCamera and
			// poCamera to the same pivot. A value holding only PO_CAMERA leaves mainCamera where
			// it is.
			if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PI_CAMERA)) {				
				ChangeBehaviour (mainCamera, CAMERA_BEHAVIOUR.PARENT, drivingPivot.gameObject, drivingPivot, AWSCamera.PIVOT_TYPE.DRIVING);
			}
			if (ApplyOnContains(applyOnCamera, APPLY_ON_CAMERA.PO_CAMERA)) {				
				ChangeBehaviour (poCamera, CAMERA_BEHAVIOUR.PARENT, drivingPivot.gameObject, drivingPivot, AWSCamera.PIVOT_TYPE.DRIVING);
			}
		}
	}
}
