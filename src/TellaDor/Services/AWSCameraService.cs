/*
 * Builds and steers the cameras for an online simulation: a driving camera (VR or standard), a
 * passenger camera that renders into a texture for buses, and the pivots the cameras attach to.
 * InitializeInScene builds lookup tables from the vehicle's camera settings and the configured
 * overrides, registers a network handler, then collects local and external pivots and announces
 * them. It then creates the cameras and signals readiness. Later pivot and behaviour changes look
 * up shared behaviour data by type, set its target and pivot, pass it to the camera system, and
 * raise the pivot-changed event. Pivot announcements from other clients are registered once per
 * network id and answered with this client's own pivots.
 */
using TellaDor.Configuration;
using TellaDor.Exceptions;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.ProductService;
using TellaDor.Services.SceneryService;
using TellaDor.Services.VR;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using VehicleFactory;
using Zenject;
namespace TellaDor.Services
{
    /// <summary>
    /// Service to load and create the cameras when starting an online exercise/simulation
    /// </summary>
    public class AWSCameraService : MonoService, IAWSCameraService
    {
        /// <summary>
        /// Prefix added to this service's log messages.
        /// </summary>
        private const string logTag = "AWSCameraService";
        #region Dependencies

        protected IProductService _productService;
        protected IVehicleFactoryService _vehicleFactoryService;
        protected IVehicleService _vehicleService;
        protected IConfiguration _configuration;
        protected IAWSCameraSystem _cameraSystem;
        /// <summary>
        /// Holds every registered pivot. FirstPivot, NextPivot and GetPivotInPosition query it for
        /// the LOCAL source.
        /// </summary>
        protected PivotHandler _pivotHandler;
        protected IEnvironmentService _environmentService;
        protected ISceneryService _sceneryService;
        protected IGlobalVRService _globalVrService;
        /// <summary>
        /// Injected defaults. InitializeSettingsAndBehaviours replaces either array with the
        /// vehicle's own list when that list is non-empty.
        /// </summary>
        protected LogicCameraSetting[] _drivingCameraSettings;
        protected AbstractCameraBehaviourData[] _cameraBehaviourData;
        protected ISpecialScreenService _specialScreenService;
        protected IGlobalCameraService _globalCameraService;
        /// <summary>
        /// Taken from the same GameObject in ResolveDependencies, and activated by
        /// RequestConfiguration.
        /// </summary>
        private AWSCameraConfigurator _cameraConfigurator = null;

        /// <summary>
        /// Created in CreateDrivingCamera and null before that. Most behaviour, pivot and
        /// render-mode changes are applied to this camera.
        /// </summary>
        protected LogicCamera mainCamera;
        /// <summary>
        /// Keyed lookups built from the behaviour and setting arrays. FinalizeInScene clears them
        /// and sets them to null, so lookups need a new InitializeInScene afterwards.
        /// </summary>
        protected Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData> behaviourByType;
        protected Dictionary<LOGIC_CAMERAS, LogicCameraSetting> settingsByType;
        protected CameraScenerySetting CameraSceneryScenerySetting;
        protected LogicCamerasConfigurableSetting LogicCamerasConfigurableSetting;
        protected LogicCamera passengerCamera;

        private RenderTexture passengerCamTexture;              //renderTexute for the passenger camera
        /// <summary>
        /// Enabled state last applied to the passenger cameras. EnableLogicCamera compares against
        /// it to skip repeated calls. It starts false, which matches InitPassengerCamera disabling
        /// every camera.
        /// </summary>
        private bool currentPassengerCamStatus;
        private bool passengerCamStatus;           //temporary save the desired status of the camera. Used when there is a screen off and the cameras are desactivated
        /// <summary>
        /// Child Camera components of the passenger camera. Stays null when no passenger camera was
        /// created.
        /// </summary>
        private Camera[] passengerCameras;

        /// <summary>
        /// External pivot object from the vehicle factory, parented under the main vehicle and
        /// announced over the network.
        /// </summary>
        private GameObject externalCameras;
        private INetworkMessageService _networkMessageService;
        /// <summary>
        /// Remote objects already handled, keyed by network id, so each announcement is processed
        /// once.
        /// </summary>
        private Dictionary<NetworkInstanceId, GameObject> receivedCameras;
        /// <summary>
        /// Handle returned by the handler registration; NetFinalize uses it to unregister.
        /// </summary>
        private NetworkMessageID receiveCamerasMessageID;

        #endregion

        #region Access

        /// <summary>
        /// GameObject of the pivot last applied through ChangePivot. SetStaticTransform sets it to
        /// null, which lets ChangeToCameraAndPivot switch between freezing the camera and
        /// reapplying a pivot.
        /// </summary>
        public GameObject CurrentPivot
        {
            get => _currentPivot;
            protected set => _currentPivot = value;
        }
        public Transform MainCamera => mainCamera == null ? null : mainCamera.transform;
        public ILogicCamera MainLogicCamera => mainCamera;
        private GameObject _currentPivot = null;
        private CAMERA_BEHAVIOUR _defaultDrivingCameraBehaviour;

        #endregion

        #region Events

        /// <summary>
        /// Explicit accessors forward to the private delegate so that NotifyPivotChanged can raise
        /// it.
        /// </summary>
        public virtual event CameraPivotChanged OnCameraPivotChanged
        {
            add { this._OnCameraPivotChanged += value; }
            remove { this._OnCameraPivotChanged -= value; }
        }

        public virtual event LogicCameraCreated OnCameraCreated;

        public override event ServiceReady OnServiceReady;

        public override event ServiceInitializationFailed OnServiceFailed;

        public event CeilingChanged OnCeilingChanged;

        private event CameraPivotChanged _OnCameraPivotChanged;

        #endregion

        #region Injection & Utility

        /// <summary>
        /// Called by Zenject. The vehicle factory and vehicle service are optional here, but
        /// InitializeInScene reads _vehicleService directly, so scene setup expects it to be bound.
        /// </summary>
        [Inject]
        public virtual void ResolveDependencies(IProductService productService,
            [InjectOptional] IVehicleFactoryService vehicleFactoryService, [InjectOptional] IVehicleService vehicleService,
            IConfiguration configuration, IAWSCameraSystem cameraSystem,
            PivotHandler pivotHandler, IEnvironmentService environmentService,
            LogicCameraSetting[] drivingCameraSettings, AbstractCameraBehaviourData[] cameraBehaviourData,
                 INetworkMessageService networkMessageService, ISceneryService sceneryService, IGlobalVRService globalVrService,
            [Inject(Id = "passengerCamera")] RenderTexture passengerCamera, [Inject]ISpecialScreenService specialScreenService,
            IGlobalCameraService globalCameraService
            )
        {
            this._productService = productService;
            this._vehicleFactoryService = vehicleFactoryService;
            this._vehicleService = vehicleService;
            this._configuration = configuration;
            this._cameraSystem = cameraSystem;
            this._pivotHandler = pivotHandler;
            this._environmentService = environmentService;
            this._cameraConfigurator = base.GetComponent<AWSCameraConfigurator>();
            this._networkMessageService = networkMessageService;
            this._sceneryService = sceneryService;
            this._globalVrService = globalVrService;
            this._drivingCameraSettings = drivingCameraSettings;
            this._cameraBehaviourData = cameraBehaviourData;
            this.passengerCamTexture = passengerCamera;
            this._specialScreenService = specialScreenService;
            this._globalCameraService = globalCameraService;
        }

        /// <summary>
        /// Each vehicle list replaces its injected default on its own, so a vehicle may override
        /// only the behaviours or only the settings. The dictionaries are then filled with indexer
        /// assignment. A later entry with the same key wins: two settings typed MAIN leave the
        /// second one in settingsByType.
        /// </summary>
        protected virtual void InitializeSettingsAndBehaviours()
        {
            // A list counts only when it has at least one entry; an empty list keeps the injected
            // array.
            if (ObjectUtil.IsNotNull(_vehicleService.StaticInfo.CameraSettings))
            {
                if (_vehicleService.StaticInfo.CameraSettings.CameraSettings.Count > 0)
                    _drivingCameraSettings = _vehicleService.StaticInfo.CameraSettings.CameraSettings.ToArray();
                if (_vehicleService.StaticInfo.CameraSettings.BehaviourData.Count > 0)
                    _cameraBehaviourData = _vehicleService.StaticInfo.CameraSettings.BehaviourData.ToArray();
            }

            this.behaviourByType = new Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData>(_cameraBehaviourData.Length);

            if (_vehicleService != null && _vehicleService.StaticInfo != null)
            {
                if (ObjectUtil.IsNotNull(_vehicleService.StaticInfo.CameraSettings))
                {
                    if (_vehicleService.StaticInfo.CameraSettings.CameraSettings.Count > 0)
                        _drivingCameraSettings = _vehicleService.StaticInfo.CameraSettings.CameraSettings.ToArray();
                    if (_vehicleService.StaticInfo.CameraSettings.BehaviourData.Count > 0)
                        _cameraBehaviourData = _vehicleService.StaticInfo.CameraSettings.BehaviourData.ToArray();
                }
            }

            this.behaviourByType = new Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData>(_cameraBehaviourData.Length);

            for (int index = 0; index < _cameraBehaviourData.Length; index++)
            {
                AbstractCameraBehaviourData behaviour = _cameraBehaviourData[index];
                // Indexer assignment instead of Add, so a repeated behaviour type overwrites the
                // earlier one rather than throwing.
                this.behaviourByType[behaviour.Behaviour] = behaviour;
            }

            this.settingsByType = new Dictionary<LOGIC_CAMERAS, LogicCameraSetting>(_drivingCameraSettings.Length);

            for (int index = 0; index < _drivingCameraSettings.Length; index++)
            {
                LogicCameraSetting setting = _drivingCameraSettings[index];
                this.settingsByType[setting.CameraType] = setting;
            }
        }

        /// <summary>
        /// Relays the main camera's ceiling notifications to this service's own subscribers.
        /// </summary>
        private void PerceptionController_OnCeilingChanged(bool value)
        {
            OnCeilingChanged?.Invoke(value);
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Enable/Disable the driving camera
        /// </summary>
        public virtual void EnableCameras(bool enable)
        {

        }

        /// <summary>
        /// Enable/Disable the passenger camera
        /// </summary>
        public void EnablePassengerCamera(bool enable)
        {
            // The desired state is kept apart from the applied one so that SetDrivingCamera can
            // restore it after a pivot switch has turned the passenger view off.
            passengerCamStatus = enable;
            EnableLogicCamera(passengerCameras, enable);
        }

        /// <summary>
        /// Enable/Disable the driving camera and middle camera only on the desired layer
        /// </summary>
        public virtual void EnableCamerasWithLayer(bool enable, string layer)
        {
            // Passes the layer name to the main camera, which switches only its instanced cameras
            // on that layer.
            this.mainCamera.EnableInstancedCamerasWithLayer(enable, layer);
        }

        /// <summary>
        /// The order is required. The tables must exist before the overrides are written into them
        /// and before any camera reads them. The receive dictionary and handler must be in place
        /// before announcements go out, because replies come back through ReceiveCameraPivots.
        /// Pivots must be registered before NextPivot picks one for a new camera.
        /// </summary>
        public virtual void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // A second instance reports the failure and stops before touching any state.
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, ServiceFailedCode.CODE_SERVICE_IN_SCENE_ALREADY_INSTANCED, 1, $"Service {ServiceName} has been instanced twice");
                return;
            }

            this.CameraSceneryScenerySetting = _configuration.GetSetting<CameraScenerySetting>();
            this.LogicCamerasConfigurableSetting = _configuration.GetSetting<LogicCamerasConfigurableSetting>();

            InitializeSettingsAndBehaviours();

            NetInitialize();

            CreateExternalCameras();

            // Each configured override replaces one entry by key. The passenger override is stored
            // under OTHER, the key CreatePassengerCamera reads.
            if (LogicCamerasConfigurableSetting.SimulationCameraSetting != null)
            {
                Debug.Log($"{logTag} Overriding Simulation Camera Setting [{LogicCamerasConfigurableSetting.SimulationCameraSetting}]");
                this.settingsByType[LOGIC_CAMERAS.MAIN] = LogicCamerasConfigurableSetting.SimulationCameraSetting;
            }

            if (LogicCamerasConfigurableSetting.SimulationExternalCameraSetting != null)
            {
                Debug.Log($"{logTag} Overriding Simulation External Camera Setting [{LogicCamerasConfigurableSetting.SimulationExternalCameraSetting}]");
                this.settingsByType[LOGIC_CAMERAS.EXTERNAL] = LogicCamerasConfigurableSetting.SimulationExternalCameraSetting;
            }

            if (LogicCamerasConfigurableSetting.VRCameraSetting != null)
            {
                Debug.Log($"{logTag} Overriding Simulation VRCamera Setting [{LogicCamerasConfigurableSetting.VRCameraSetting}]");
                this.settingsByType[LOGIC_CAMERAS.VR] = LogicCamerasConfigurableSetting.VRCameraSetting;
            }

            if (LogicCamerasConfigurableSetting.PassengerCameraSetting != null)
            {
                Debug.Log($"{logTag} Overriding Simulation Passenger Camera Setting [{LogicCamerasConfigurableSetting.PassengerCameraSetting}]");
                this.settingsByType[LOGIC_CAMERAS.OTHER] = LogicCamerasConfigurableSetting.PassengerCameraSetting;
            }

            // Only bus vehicles get a passenger camera, and it uses default CamParams rather than
            // ones built from the exercise.
            if (_vehicleService.StaticInfo.IsBus())
                CreatePassengerCamera(this.settingsByType[LOGIC_CAMERAS.OTHER], new CamParams());

            CamParams camParams = new CamParams(exerciseConfiguration);

            // In VR the VR setting drives the camera; otherwise the MAIN setting does.
            CreateDrivingCamera(this.settingsByType[_globalVrService.IsVR() ? LOGIC_CAMERAS.VR : LOGIC_CAMERAS.MAIN], camParams);

            // When the vehicle finishes spawning, SetDrivingCamera moves the camera back to the
            // first driving pivot. FinalizeInScene removes this subscription.
            _vehicleService.OnCompletedSpawn += HandleOnCompletedSpawn;

            // Readiness is flagged only after the cameras exist. The ready event is raised before
            // the camera-created event.
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
            OnCameraCreated?.Invoke();
        }

        private void HandleOnCompletedSpawn()
        {
            SetDrivingCamera();
        }


        /// <summary>
        /// Creates the driving cameras, rear view camera and center screen camera
        /// </summary>
        public void CreateDrivingCamera(LogicCameraSetting setting, CamParams camParams)
        {
            Debug.Log($"{logTag} Creating Driving Camera with setting {setting}");

            // The cast assumes the camera system returns a LogicCamera; any other type throws
            // InvalidCastException.
            this.mainCamera = (LogicCamera)_cameraSystem.CreateCamera(setting, camParams);
            // NextPivot advances the driving pivot cycle, and the pivot it returns is used at
            // once.
            Pivot drivingPivot = NextPivot(PIVOT_TYPE.DRIVING);
            OverrideBehaviour driverBehaviour = drivingPivot.gameObject.GetComponent<OverrideBehaviour>();
            bool isVR = _globalVrService.IsVR();
            // An OverrideBehaviour on the pivot can replace the default. If the override is NONE,
            // the camera falls back to SIM_DRIVER even in VR, so VR with a NONE override ends up
            // SIM_DRIVER, not SIM_DVR.
            _defaultDrivingCameraBehaviour = isVR ? CAMERA_BEHAVIOUR.SIM_DVR : CAMERA_BEHAVIOUR.SIM_DRIVER;
            if (driverBehaviour != null)
            {
                _defaultDrivingCameraBehaviour = isVR ?
                    driverBehaviour.GetOverrideBehaviourType(PIVOT_TYPE.DRIVING).OverrideCameraBehaviourVR :
                    driverBehaviour.GetOverrideBehaviourType(PIVOT_TYPE.DRIVING).OverrideCameraBehaviour;
                if (_defaultDrivingCameraBehaviour == CAMERA_BEHAVIOUR.NONE)
                    _defaultDrivingCameraBehaviour = CAMERA_BEHAVIOUR.SIM_DRIVER;
            }

            // The behaviour is applied before the pivot. ChangeBehaviour throws when the chosen
            // type has no entry in behaviourByType.
            ChangeBehaviour(_defaultDrivingCameraBehaviour, _vehicleService.MainVehicle.Model3D, drivingPivot);
            ChangePivot(drivingPivot, PIVOT_TYPE.DRIVING);

            // FinalizeInScene removes this handler before it destroys the camera.
            this.mainCamera.PerceptionController.OnCeilingChanged += PerceptionController_OnCeilingChanged;
        }

        /// <summary>
        /// Creates the passenger camera
        /// </summary>
        public void CreatePassengerCamera(LogicCameraSetting setting, CamParams camParams)
        {
            Debug.Log($"{logTag} Creating Passenger Camera with setting {setting}");

            this.passengerCamera = (LogicCamera)_cameraSystem.CreateCamera(setting, camParams);
            // The passenger camera uses the PARENT behaviour, with the pivot's own GameObject as
            // its target.
            CAMERA_BEHAVIOUR behaviour = CAMERA_BEHAVIOUR.PARENT;
            Pivot nextPivot = NextPivot(PIVOT_TYPE.PASSENGER);

            ChangeBehaviour(passengerCamera, behaviour, nextPivot.gameObject, nextPivot);
            ChangePivot(passengerCamera, nextPivot, PIVOT_TYPE.PASSENGER);
            // Cameras are collected after the behaviour and pivot are set, then routed into the
            // shared texture and switched off.
            passengerCameras = this.passengerCamera.GetComponentsInChildren<Camera>();
            InitPassengerCamera();
        }

        private void InitPassengerCamera()
        {
            // Rendering goes into the injected texture, and every camera starts disabled,
            // consistent with currentPassengerCamStatus being false. The first
            // EnableLogicCamera(true) therefore really switches them on.
            for (int i = 0; i < passengerCameras.Length; i++)
            {
                passengerCameras[i].targetTexture = passengerCamTexture;
                passengerCameras[i].enabled = false;
            }
        }

        /// <summary>
        /// Gets the first pivot by camera type
        /// </summary>
        public Pivot FirstPivot(PIVOT_TYPE pType)
        {
            // Queries only the LOCAL source.
            return _pivotHandler.FirstPivot(PIVOT_SOURCE.LOCAL, pType);
        }

        /// <summary>
        /// Gets the next pivot by camera type
        /// </summary>
        public Pivot NextPivot(PIVOT_TYPE pType)
        {
            // Only the first entry of the returned array is used. A null first entry is logged as
            // an error and returned as it is.
            _pivotHandler.NextPivot(PIVOT_SOURCE.LOCAL, pType, APPLY_ON_CAMERA.PI_CAMERA, out var pivots);
            if (pivots[0] != null)
            {
                Debug.Log($"{logTag} Next Pivot [{pType}]");
            }
            else
            {
                Debug.LogError($"{logTag} There isn't pivot with type [{pType}]");
            }

            return pivots[0];
        }

        /// <summary>
        /// Changes the pivot position by pivot type and notifies all subscribers that have registered in the stream
        /// </summary>
        protected void ChangePivot(Pivot pivot, PIVOT_TYPE pType)
        {
            // Applies the pivot to the main camera.
            ChangePivot(mainCamera, pivot, pType);
        }

        protected void ChangePivot(ILogicCamera camera, Pivot pivot, PIVOT_TYPE pType)
        {
            // CurrentPivot is recorded before the camera system applies the pivot, and subscribers
            // are told afterwards.
            CurrentPivot = pivot.gameObject;
            _cameraSystem.ChangePivot(camera, pivot, pType);
            NotifyPivotChanged(camera, pivot, pType);
        }

        /// <summary>
        /// Notifies all subscribers that have registered to the stream
        /// </summary>
        protected void NotifyPivotChanged(ILogicCamera logicCamera, Pivot pivot, PIVOT_TYPE pType)
        {
            _OnCameraPivotChanged?.Invoke(logicCamera, pivot, pType);
        }

        /// <summary>
        /// Changes the behaviour of the camera and the target
        /// </summary>
        public void ChangeBehaviour(CAMERA_BEHAVIOUR behaviour, GameObject target, Pivot pivot)
        {
            // The data object stored in behaviourByType is shared, so the Target and Pivot set
            // here stay on it for later uses of the same type. This overload always applies to the
            // main camera.
            if (this.behaviourByType.TryGetValue(behaviour, out AbstractCameraBehaviourData data))
            {
                data.Target = target;
                data.Pivot = pivot;
                _cameraSystem.ChangeBehaviour(this.mainCamera, data);
            }
            else
                throw new JALTALORException(27, 6, "Behaviour of type [" + behaviour + "] not found");
        }

        public void ChangeBehaviour(LogicCamera cam, CAMERA_BEHAVIOUR behaviour, GameObject target, Pivot pivot)
        {
            if (this.behaviourByType.TryGetValue(behaviour, out AbstractCameraBehaviourData data))
            {
                data.Target = target;
                data.Pivot = pivot;
                _cameraSystem.ChangeBehaviour(cam, data);
            }
            else
                throw new JALTALORException(27, 6, string.Format("Behaviour of type [{0}] not found", behaviour));
        }

        /// <summary>
        /// Change the behaviour of the camera specifies the type of the pivot
        /// </summary>
        public void ChangeBehaviour(LogicCamera cam, CAMERA_BEHAVIOUR behaviour, GameObject target, Pivot pivot, PIVOT_TYPE pivotType)
        {
            // PivotType is also written onto the shared data, and it stays there for later calls
            // of the same behaviour type.
            if (this.behaviourByType.TryGetValue(behaviour, out AbstractCameraBehaviourData data))
            {
                data.Target = target;
                data.Pivot = pivot;
                data.PivotType = pivotType;
                _cameraSystem.ChangeBehaviour(cam, data);
            }
            else
                throw new JALTALORException(27, 6, string.Format("Behaviour of type [{0}] not found", behaviour));
        }

        /// <summary>
        /// Changes the behaviour of the camera using the given behaviour data
        /// </summary>
        public void ChangeBehaviour(ICameraBehaviourData behaviourData, GameObject target, Pivot pivot)
        {
            // The given data is not taken from behaviourByType; it is always applied to the main
            // camera.
            Debug.Log($"{logTag} Change to custom behaviour data. Behaviour [{behaviourData}]");
            behaviourData.Target = target;
            behaviourData.Pivot = pivot;
            _cameraSystem.ChangeBehaviour(this.mainCamera, behaviourData);
        }

        /// <summary>
        /// Pivots on the vehicle model are read before the external pivot object is attached to the
        /// vehicle. Any exception is reported through OnServiceFailed and logged, and
        /// InitializeInScene then goes on.
        /// </summary>
        protected virtual void CreateExternalCameras()
        {
            try
            {
                Pivot[] localPivots = _vehicleService.MainVehicle.Model3D.GetComponentsInChildren<Pivot>();

                //external cameras
                this.externalCameras = _vehicleFactoryService.UserVehicleFactory.IntantiateExternalCameraPivots();
                // The external pivot object is parented under the main vehicle.
                _vehicleService.MainVehicle.AddChild(this.externalCameras.transform);

                AddPivots(this.externalCameras);
                AddPivots(localPivots);

                // Both network ids are sent to the server so that other clients can find and
                // register these pivots.
                SendCameras(this.externalCameras);
                SendCameras(_vehicleService.MainVehicle.Model3D);
            }
            catch (Exception)
            {
                if (ObjectUtil.IsNotNull(OnServiceFailed))
                {
                    OnServiceFailed.Invoke(this, 27, 2, "Create ExternalCameras failed");
                }
                Debug.LogError("AWSCameraService Create ExternalCameras failed");
            }
        }

        protected virtual void AddPivots(GameObject extCameras)
        {
            Pivot[] instancedCameraPivots = extCameras.GetComponentsInChildren<Pivot>();
            AddPivots(instancedCameraPivots);
        }

        private void AddPivots(Pivot[] pivots)
        {
            for (int index = 0; index < pivots.Length; index++)
            {
                // Passes false, the same value RegisterCameras passes for objects this client has
                // authority over.
                _pivotHandler.AddPivot(pivots[index], false);
            }
        }

        /// <summary>
        /// Sets the driving camera, the first pivot and behaviour by pivot type
        /// </summary>
        public void SetDrivingCamera()
        {
            // Returns to the first driving pivot rather than the next one, and uses the default
            // behaviour chosen in CreateDrivingCamera. It then restores the VR or MAIN render mode
            // and reapplies the passenger state saved by EnablePassengerCamera.
            Pivot firstPivot = FirstPivot(PIVOT_TYPE.DRIVING);

            ChangeBehaviour(this.mainCamera, _defaultDrivingCameraBehaviour, _vehicleService.MainVehicle.Model3D, firstPivot);
            ChangePivot(firstPivot, PIVOT_TYPE.DRIVING);
            _cameraSystem.ChangeRenderMode(this.mainCamera, _globalVrService.IsVR() ? settingsByType[LOGIC_CAMERAS.VR] : settingsByType[LOGIC_CAMERAS.MAIN]);
            EnableLogicCamera(passengerCameras, passengerCamStatus);
        }

        /// <summary>
        /// Sets the camera, the pivot and behaviour by pivot type
        /// </summary>
        public void SetCamera(PIVOT_TYPE pivotType)
        {
            // Advances to the next pivot of this type and applies it.
            Pivot pivot = NextPivot(pivotType);
            SetPivotAndBehaviour(pivot, pivotType);
        }

        /// <summary>
        /// Sets the camera by pivot type
        /// </summary>
        public void SetCamera(PIVOT_TYPE pivotType, int position)
        {
            // Selects the pivot by its position index, not by cycling.
            ChangeToCameraAndPivot(position, pivotType);
        }

        public void RequestConfiguration()
        {
            this._cameraConfigurator.Activate();
        }

        #endregion

        #region Service Implementation

        /// <summary>
        /// Only network registration is undone here. A failure is logged and not rethrown.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                NetFinalize();

                Debug.Log("AWSCameraService Camera Service Disposed");
            }
            catch (Exception e)
            {
                Debug.LogError("AWSCameraService Failed disposing camera service. Exception[" + e.Message + "]");
            }
        }

        public virtual void OnExerciseEndInScene()
        {
            // Only clears the ready flag; the cameras and tables stay until FinalizeInScene.
            this.IsServiceReady = false;
        }

        public virtual void FinalizeInScene()
        {
            this.behaviourByType.Clear();
            this.settingsByType.Clear();

            this.behaviourByType = null;
            this.settingsByType = null;

            // The ceiling handler is removed before the camera object is destroyed.
            if (this.mainCamera != null)
            {
                this.mainCamera.PerceptionController.OnCeilingChanged -= PerceptionController_OnCeilingChanged;
                UnityEngine.Object.Destroy(this.mainCamera.gameObject);
            }
            if (this.passengerCamera != null)
                UnityEngine.Object.Destroy(this.passengerCamera.gameObject);

            _vehicleService.OnCompletedSpawn -= HandleOnCompletedSpawn;
        }

        public void OnBreathalyerLevel(BreathalyzerLevel level)
        {
            // Forwarded to the main logic camera, so this needs CreateDrivingCamera to have run.
            MainLogicCamera.ApplyBreathalyerLevel(level);
        }

        public void OnTirednessLevel(TirednessLevel level)
        {
            MainLogicCamera.ApplyTirednessLevel(level);
        }

        public void OnNextTirednessLevel(bool nextLevel)
        {
            MainLogicCamera.ApplyNextTirednessLevel(nextLevel);
        }

        public void OnNextBreathalyerLevel(bool nextLevel)
        {
            MainLogicCamera.ApplyNextBreathalyerLevel(nextLevel);
        }

        #endregion



        public void ChangeToCameraAndPivot(int posCamera, PIVOT_TYPE pivotType)
        {
            Pivot pivot = _pivotHandler.GetPivotInPosition(posCamera, PIVOT_SOURCE.LOCAL, pivotType);
            // Unity's bool conversion is false both for null and for a destroyed object, so both
            // cases log a warning and return.
            if (!pivot)
            {
                Debug.LogWarning($"The are no pivot with this settings position {posCamera} and pivot type {pivotType}");
                return;
            }

            // Picking the pivot that is already current freezes the camera in place and clears
            // CurrentPivot. For example, choosing position 2 applies it, choosing 2 again freezes
            // the camera, and choosing 2 a third time applies the pivot again.
            if (CurrentPivot == pivot.gameObject)
                SetStaticTransform();
            else
                SetPivotAndBehaviour(pivot, pivotType);
        }

        private void SetStaticTransform()
        {
            // Blocks camera movement, with this service's GameObject as target, no pivot, and the
            // EXTERNAL pivot type.
            ChangeBehaviour(this.mainCamera, CAMERA_BEHAVIOUR.BLOCK_TRANSFORM, gameObject, null, PIVOT_TYPE.EXTERNAL);
            CurrentPivot = null;
        }

        private void EnableLogicCamera(Camera[] cams, bool enable)
        {
            // A call with the state already applied returns early, so the special screen is not
            // shown or hidden twice.
            if (currentPassengerCamStatus == enable)
                return;

            for (int i = 0; i < cams.Length; i++)
                cams[i].enabled = enable;

            currentPassengerCamStatus = enable;

            if (enable)
            {
                // Integer division. When the display is not multi-display, a 5760x1080 screen with
                // 3 logic screens gives width 5760/3/3 = 640 and height 360. The next two values
                // passed are then 640*2+320 = 1600 and 180.
                int width = _globalCameraService.IsMultiDisplay ? Screen.width / 3 : Screen.width / _globalCameraService.NumLogicScreens() / 3;
                int height = Screen.height / 3;
                _specialScreenService.ShowScreen(SpecialScreenID.PassengerCam, width * 2 + width / 2, height / 2, width, height);
            }
            else
                _specialScreenService.HideScreen(SpecialScreenID.PassengerCam);
        }

        private void SetPivotAndBehaviour(Pivot pivot, PIVOT_TYPE pivotType)
        {
            // PARENT is the default. With an OverrideBehaviour, its non-VR behaviour is looked up
            // instead, and if that type is missing the behaviour stays unchanged while the pivot
            // still switches. Without an override, PARENT is applied to the main camera, which
            // throws if PARENT has no data.
            CAMERA_BEHAVIOUR behaviour = CAMERA_BEHAVIOUR.PARENT;
            OverrideBehaviour overrideBehaviour = pivot.GetComponent<OverrideBehaviour>();
            if (overrideBehaviour != null)
            {
                behaviour = overrideBehaviour.GetOverrideBehaviourType(pivotType).OverrideCameraBehaviour;
                if (behaviourByType.TryGetValue(behaviour, out AbstractCameraBehaviourData data))
                {
                    //Pivot is set before the behaviour is initialized because data.Pivot
                    //is used to calculate position and rotation of the camera
                    data.Pivot = pivot;
                    // This uses the custom-data overload, which applies to the main camera.
                    ChangeBehaviour(data, pivot.gameObject, pivot);
                }
            }
            else
            {
                ChangeBehaviour(this.mainCamera, behaviour, pivot.gameObject, pivot);
            }

            ChangePivot(pivot, pivotType);
            // Every pivot chosen here uses the EXTERNAL render mode, and the passenger view is
            // switched off.
            _cameraSystem.ChangeRenderMode(this.mainCamera, settingsByType[LOGIC_CAMERAS.EXTERNAL]);
            // The check matters because passengerCameras is null when no passenger camera exists.
            if (passengerCamera != null)
                EnableLogicCamera(passengerCameras, false);
        }


        #region NET CODE
        protected void NetInitialize()
        {
            // Client messages of this type are relayed by the server to every other client and
            // handled by ReceiveCameraPivots.
            receivedCameras = new Dictionary<NetworkInstanceId, GameObject>();

            receiveCamerasMessageID = _networkMessageService.RegisterClientMessageHandler<NetIdentityNetMessage>(NetMessageType.VEHICLE_CAMERA_PIVOTS, ReceiveCameraPivots);
            _networkMessageService.RegisterServerBroadcastOthers<NetIdentityNetMessage>(NetMessageType.VEHICLE_CAMERA_PIVOTS);
        }

        protected void NetFinalize()
        {
            if(ObjectUtil.IsNotNull(receivedCameras))
                receivedCameras.Clear();
            receivedCameras = null;

            // Unregisters using the handle stored in NetInitialize.
            _networkMessageService.UnRegisterClientMessageHandler(receiveCamerasMessageID);
        }

        protected void SendCameras(GameObject localPivots)
        {
            // The object must carry a NetworkIdentity; only its netId is sent.
            NetworkInstanceId id = localPivots.GetComponent<NetworkIdentity>().netId;
            Debug.Log(logTag + $" SendCameras [{localPivots.name}] with id [{id.Value}]");
            _networkMessageService.ClientSendMessageToServer(NetMessageType.VEHICLE_CAMERA_PIVOTS,
                                                    new NetIdentityNetMessage(id));
        }

        protected void ReceiveCameraPivots(BaseNetMessage netMsg)
        {
            // Ids that do not resolve to a local object, and ids already stored, are ignored.
            // Otherwise the object's pivots are registered, and this client answers with its own
            // pivots so that a client that joined later learns of earlier ones. Storing the id
            // ends the exchange: A announces, B registers and answers, A registers B and answers,
            // and B ignores it because A is already stored.
            NetIdentityNetMessage msg = netMsg as NetIdentityNetMessage;
            GameObject identity = ClientScene.FindLocalObject(msg.instanceId);
            Debug.Log(logTag + $"ClientScene.FindLocalObject {msg.instanceId}");
            if (ObjectUtil.IsNull(identity))
                return;

            if (receivedCameras.ContainsKey(msg.instanceId))
                return;

            Debug.Log(logTag + $"Saving camera pivots {identity}");
            receivedCameras[msg.instanceId] = identity;

            RegisterCameras(identity);
            SendCameras(externalCameras);

            SendCameras(_vehicleService.MainVehicle.Model3D);
        }

        protected void RegisterCameras(GameObject go)
        {
            // Pivots are added with the negation of hasAuthority, so objects owned by another
            // client are marked differently from local ones.
            NetworkIdentity netIdentity = go.GetComponent<NetworkIdentity>();
            if (netIdentity != null)
            {
                Pivot[] pivots = go.GetComponentsInChildren<Pivot>();
                for(int i = 0; i < pivots.Length; i++)
                {
                    _pivotHandler.AddPivot(pivots[i], !netIdentity.hasAuthority);
                }

                if(pivots.Length > 0)
                    this.externalCamerasRegistered = true;
            }
        }
        #endregion

        #region compat
        /// <summary>
        /// Set to true once RegisterCameras adds at least one pivot from a received object.
        /// </summary>
        protected bool externalCamerasRegistered = false;
        #endregion
    }
}
