/*
 * Manages a vehicle's rearview mirror cameras during a scene. Initialization waits for the main
 * vehicle (or runs at once in replay), builds or finds the mirror pivots, configures each
 * registered RearviewDescriptor's camera from a RearviewConfiguration asset, collects mirror
 * materials and selection highlights, and adapts the cameras to the Enviro sky system. Each Tick
 * then reads input to cycle the selected mirror, show its popup, steer its camera and close the
 * popup after a period without input. Shared state includes the sorted mirror list, a
 * primary/secondary split used by the regulation checks, and a static camera list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Dynadvert.Services;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using static TellaDor.Services.EnvironmentService.EnvironmentInstaller.Settings;
using TellaDor.Services.FrameRateService;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using Zenject;

namespace TellaDor.Services
{
    public partial class RearviewService: AbstractService, IRearviewService
    {
        private const string LogTag = "RearviewService";
        
        #region PUBLIC ATTRIBUTES
        /// <summary>
        /// Seconds the mirror popup stays open after the last selection or adjustment input; the
        /// inspector slider limits it to 1 to 5.
        /// </summary>
        [Range(1, 5)]
        public float rearviewConfigurationPopupTimeout = 5f;
        /// <summary>
        /// Registered mirrors, filled through AddRearview; LoadConfiguration replaces the list with
        /// a copy sorted by IdOrder, and that list is what gets configured and cycled.
        /// </summary>
        public List<RearviewDescriptor> Rearviews { get { return _rearviews; } set { _rearviews = value; } }

        public RearviewConfiguration RearviewsConfigurations { get { return _rearviewsConfigurations; }
            set { _rearviewsConfigurations = value; } }
    
        #endregion

        #region PRIVATE ATTRIBUTES
        IInputService inputService = null;
        IGUIService _guiService = null;
        private ISimulatorModes simMode;
        private IVehicleService vehicleService;
        private IVehicleFactoryService vehicleFactoryService;
        private IInputMapService inputmapService;
        private IEnvironmentService environmentService;
        /// <summary>
        /// Only EnvironmentType.Unity triggers the Enviro camera setup during initialization.
        /// </summary>
        [Inject]
        private EnvironmentType environmentType;
        
        private GameObject _camera;
        /// <summary>
        /// Time.time of the last selection or axis input; CheckToHidePopup measures the timeout
        /// from it.
        /// </summary>
        private float _popupStartTime;
        /// <summary>
        /// True while a selection popup is open, so Tick keeps calling CheckToHidePopup.
        /// </summary>
        private bool _checkForTimeout;
        /// <summary>
        /// Pivot hierarchy instantiated for the live vehicle; it stays null in replay mode, where
        /// existing descriptors are found in the scene instead.
        /// </summary>
        private GameObject _rearviewPivots;
        /// <summary>
        /// Set during initialization; while false, Tick returns immediately.
        /// </summary>
        private bool _hasrearviews;
        
        #endregion
        
        #region PRIVATE EVENTS
        
        
        #endregion
        
        #region PRIVATE LISTS
        
        private List<RearviewDescriptor> _rearviews = new List<RearviewDescriptor>();
        /// <summary>
        /// Filled in SetConfigurationRearview by RenderPriority: HIGH and MID_HIGH go here,
        /// everything else to the secondary list; only this list is checked and randomized by the
        /// regulation methods.
        /// </summary>
        private List<RearviewDescriptor> _primaryRearviews = new List<RearviewDescriptor>();
        private List<RearviewDescriptor> _secondaryRearviews = new List<RearviewDescriptor>();
        /// <summary>
        /// Descriptors found under the pivot root; used only to compare their count with the
        /// registered mirrors.
        /// </summary>
        private RearviewDescriptor[] _initialRearviewsDescriptor;
        private RearviewDescriptor currentRearview;
        /// <summary>
        /// -1 means nothing selected yet, so the first cycle lands on index 0.
        /// </summary>
        private int currentRearviewIndex = -1;
        private RearviewConfiguration _rearviewsConfigurations;

        /// <summary>
        /// Highlight renderers keyed by object name; OnNextCameraConf looks up "Selection_" plus
        /// the mirror's name here.
        /// </summary>
        private Dictionary<string, SkinnedMeshRenderer> _selectionRearviewsDictionary =
            new Dictionary<string, SkinnedMeshRenderer>();

        private SkinnedMeshRenderer currentSeletionRearview;
        private List<SkinnedMeshRenderer> _rearviewsDescriptor = new List<SkinnedMeshRenderer>();
        /// <summary>
        /// Static, so it is shared by every instance; each configured camera is appended and
        /// FinalizeInScene empties it.
        /// </summary>
        private static List<Camera> _rearviewCameras = new List<Camera>();
        private const string leftCons = "Left";
        private const string rightCons = "Right";
        /// <summary>
        /// Shared materials using the unlit shader on mirror renderers whose names contain Left or
        /// Right; the Switch methods write their _State value.
        /// </summary>
        private List<Material> _leftMaterialRearview = new List<Material>();
        private List<Material> _rightMaterialRearview = new List<Material>();
        private string shaderUnlit = "CustomShaders/DefaultUnlit";

        #endregion

        #region PUBLIC LISTS
        
        #endregion

        #region EXTERNAL MODULES
        /// <summary>
        /// Zenject calls this method after construction; initialization and Tick rely on these
        /// fields being set.
        /// </summary>
        [Inject]
        public void Resolve(IInputService inputService, IGUIService guiService, ISimulatorModes simMode, 
            IVehicleService vehicleService, IVehicleFactoryService vehicleFactoryService, 
            IInputMapService inputmapService, IEnvironmentService environmentService)
        {
            this.inputService = inputService;
            _guiService = guiService;
            this.simMode = simMode;
            this.vehicleService = vehicleService;
            this.vehicleFactoryService = vehicleFactoryService;
            this.inputmapService = inputmapService;
            this.environmentService = environmentService;
        }

        #endregion
        
        #region PUBLIC METHODS
        public RearviewService(ServiceHelper serviceHelper) : base(serviceHelper)
        {

        }

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
        #endregion
        
        #region PUBLIC EVENT TRIGGERS
        
        public event Action<bool> OnRightSwitched;
        public event Action<bool> OnLeftSwitched;
        
        #endregion
        
        #region ISceneService
        /// <summary>
        /// If CheckInstance is true, an already-initialized failure is reported and nothing else
        /// runs. Otherwise replay mode initializes at once, while live mode defers to the vehicle
        /// service's ready callback, since the setup reads the main vehicle's model.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, ServiceExceptionManager.ExceptionCode.SRV_ALREADY_INITLIALIZED, 1, 
                    string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
                return;
            }
            if (simMode.IsReplayMode())
                InitiatizeOnVehicleReady();
            else
                vehicleService.SubscribeVehicleReady(InitiatizeOnVehicleReady);
        }

        /// <summary>
        /// Order matters: pivots must exist before LoadConfiguration reads their descriptor count,
        /// and LoadConfiguration fills the static camera list that ConfigurateEnviro iterates.
        /// Without rearviews the service just reports ready; with them it reports ready even while
        /// the Enviro setup still waits for the environment service.
        /// </summary>
        void InitiatizeOnVehicleReady()
        {
            _hasrearviews = CheckHasRearViews();
            if (!_hasrearviews)
            {
                IsServiceReady = true;
                OnServiceReady?.Invoke(this);
            }
            else
            {
                CreateRearviewPivots();

                LoadConfiguration();

                // Live mode reads mirror and highlight renderers from the vehicle's
                // SelectionRearviewsDescriptor; replay mode finds that descriptor in the scene and
                // loads no selection highlights.
                if (!simMode.IsReplayMode())
                {
                    LoadRearviewsObjects();
                    LoadSelectionRearviews();
                }
                if (simMode.IsReplayMode())
                    LoadRearviewsObjectsReplay();
                // The Enviro setup runs now if the environment service is ready, otherwise once
                // from its ready event.
                if (environmentType.Equals(EnvironmentType.Unity))
                {
                    if (this.environmentService.IsServiceReady)
                    {
                        ConfigurateEnviro();
                    }
                    else
                        environmentService.OnServiceReady += EnvironmentServiceOnServiceReady;
                }

                IsServiceReady = true;
                OnServiceReady?.Invoke(this);
            }
        }

        /// <summary>
        /// Live mode checks the main vehicle's model for a VehicleRearviewsDescriptor; replay mode
        /// looks for any RearviewDescriptor in the scene.
        /// </summary>
        private bool CheckHasRearViews()
        {
            if (!simMode.IsReplayMode())
                return vehicleService.MainVehicle.Model3D.GetComponent<VehicleRearviewsDescriptor>() != null;
            else return UnityEngine.Object.FindObjectOfType<RearviewDescriptor>() != null;
        }

        /// <summary>
        /// Unsubscribes first so the setup runs only once, even if the environment service reports
        /// ready again.
        /// </summary>
        private void EnvironmentServiceOnServiceReady(IService service)
        {
            environmentService.OnServiceReady -= EnvironmentServiceOnServiceReady;
            ConfigurateEnviro();
        }

        /// <summary>
        /// Drops configuration, highlight and material references and clears the static camera
        /// list, then detaches the pivots, releases each descriptor's render texture and destroys
        /// the pivots. In replay mode the pivots are null, so no texture is released here.
        /// </summary>
        public void FinalizeInScene()
        {
            _rearviewsConfigurations = null;
            
            _selectionRearviewsDictionary.Clear();
            _selectionRearviewsDictionary = null;
            _rearviewsDescriptor = null;
            _leftMaterialRearview.Clear();
            _leftMaterialRearview = null;
            _rightMaterialRearview.Clear();
            _rightMaterialRearview = null;
            _rearviewCameras.Clear();

            if (_rearviewPivots != null)
            {
                // Unparenting first takes the pivots out of the vehicle hierarchy at once, since
                // Unity defers Destroy to the end of the frame.
                _rearviewPivots.transform.SetParent(null);
                var rearviews = _rearviewPivots.GetComponentsInChildren<RearviewDescriptor>();
                for (int i = 0; i < rearviews.Length; i++)
                {
                    rearviews[i].targetRenderTexture.Release();
                    rearviews[i].targetRenderTexture = null;
                }
                GameObject.Destroy(_rearviewPivots);
            }
            
            _rearviewPivots = null;
        }
        /// <summary>
        /// Adds each highlight renderer under its name; for a duplicate name the first renderer is
        /// kept.
        /// </summary>
        private void LoadSelectionRearviews()
        {
            List<SkinnedMeshRenderer> rearviews =
                vehicleService.MainVehicle.GetComponentInVehicle<SelectionRearviewsDescriptor>().selectionRearviews;
            foreach (SkinnedMeshRenderer rearview in rearviews)
            {
                if (!_selectionRearviewsDictionary.ContainsKey(rearview.name))
                    _selectionRearviewsDictionary.Add(rearview.name, rearview);
            }
        }
        private void LoadRearviewsObjects()
        {
            _rearviewsDescriptor =
                vehicleService.MainVehicle.GetComponentInVehicle<SelectionRearviewsDescriptor>()
                    .rearviewsObjects;
            LoadRearviews();
        }
        private void LoadRearviewsObjectsReplay()
        {
            _rearviewsDescriptor = UnityEngine.Object.FindObjectOfType<SelectionRearviewsDescriptor>().rearviewsObjects;
            LoadRearviews();
        }

        /// <summary>
        /// Sorts unlit materials by side: Left is checked first, so a name containing both words
        /// goes to the left list. Null material slots are logged and skipped, materials with other
        /// shaders are ignored, and the lists are appended to, not reset.
        /// </summary>
        private void LoadRearviews()
        {

            foreach (SkinnedMeshRenderer rearview in _rearviewsDescriptor)
            {
                if (rearview.name.Contains(leftCons))
                {
                    foreach (Material material in rearview.sharedMaterials)
                    {
                        if (ObjectUtil.IsNull(material))
                        {
                            Debug.LogError($"Hay materiales nulos en {rearview.name}");
                            continue;
                        }
                        if (material.shader.name == shaderUnlit)
                            _leftMaterialRearview.Add(material);
                    }
                }
                else if (rearview.name.Contains(rightCons))
                {
                    foreach (Material material in rearview.sharedMaterials)
                    {
                        if (ObjectUtil.IsNull(material))
                        {
                            Debug.LogError($"Hay materiales nulos en {rearview.name}");
                            continue;
                        }
                        if (material.shader.name == shaderUnlit)
                            _rightMaterialRearview.Add(material);
                    }
                }
            }
        }

        /// <summary>
        /// Replay mode gathers every RearviewDescriptor under the root of the first one found. Live
        /// mode instantiates the pivots from the motor vehicle factory and attaches them to the
        /// handlebar, resetting local position and rotation, when the model has a
        /// HandlebarDescriptor, otherwise to the vehicle.
        /// </summary>
        private void CreateRearviewPivots()
        {
            if (simMode.IsReplayMode())
            {
                var descriptor = GameObject.FindObjectOfType<RearviewDescriptor>();
                _initialRearviewsDescriptor = descriptor.gameObject.FindRootParent().GetComponentsInChildren<RearviewDescriptor>();
            }
            else
            {
                _rearviewPivots = vehicleFactoryService.MotorVehicleFactory.InstantiateRearviewPivots();
                var handlebarDescriptor = vehicleService.MainVehicle.Model3D.GetComponent<HandlebarDescriptor>();
                if(handlebarDescriptor == null)
                    vehicleService.MainVehicle.AddChild(_rearviewPivots.transform);
                else
                    handlebarDescriptor.handlebar.AddChildAndResetItsLocalPositionAndRotation(_rearviewPivots.transform);
                _initialRearviewsDescriptor = _rearviewPivots.GetComponentsInChildren<RearviewDescriptor>();
            }
        }
        /// <summary>
        /// Loads the RearviewsConfigurations resource; the as-cast yields null if the asset is not
        /// a RearviewConfiguration.
        /// </summary>
        private void LoadConfiguration()
        {
            _rearviewsConfigurations =
                Resources.Load<ScriptableObject>("RearviewsConfigurations") as RearviewConfiguration;
            
            // Only a warning: with 4 descriptors under the pivots and 3 registered mirrors, just
            // those 3 are configured.
            if (_initialRearviewsDescriptor.Length > _rearviews.Count)
            {
                Debug.LogWarning(
                    "RearviewService El numero de descriptores de retrovisores en el componenete Rearviews no se corresponde con los retrovisores añadidos a la lista");
            }

            // This sorted order is the order OnNextCameraConf cycles through.
            _rearviews = _rearviews.OrderBy(x => x.IdOrder).ToList();
            
            for (int i = 0; i < _rearviews.Count; i++)
            {
                SetConfigurationRearview(_rearviews[i]);
            }
        }

        /// <summary>
        /// Polled each frame: the three buttons cycle mirrors, randomize the primary mirrors, or
        /// log whether they are regulated. While a mirror is selected, axis input steers its camera
        /// and any nonzero input restarts the popup timeout.
        /// </summary>
        public void Tick()
        {
            if (!IsServiceReady || !_hasrearviews)
                return;

            if(inputService.GetButtonDown(InputDefs.CHANGE_REARVIEW))
            {
                OnNextCameraConf();
                // The Camera input map stays disabled until CheckToHidePopup re-enables it after
                // the timeout.
                inputmapService.SetMapEnabled("Camera", false);
            }

            if (inputService.GetButtonDown(InputDefs.RANDOMIZE_REARVIEW))
            {
                RandomizeMirrorsRegulation();
            }

            if (inputService.GetButtonDown(InputDefs.CHECK_REARVIEW))
            {
                // Logs TRUE or FALSE.
                Debug.Log(CheckMirrorsRegulation().ToString().ToUpper());
            }

            if (currentRearview != null)
            {
                var rearviewCamera = currentRearview.RearviewCamera;
                float xInput = 0;
                float yInput = 0;

                yInput = inputService.GetAxis(InputDefs.REARVIEW_YAXIS);
                xInput = inputService.GetAxis(InputDefs.REARVIEW_XAXIS);

                rearviewCamera.SetInput(xInput, yInput);

                if (!(xInput == 0 && yInput == 0))
                    _popupStartTime = Time.time;
            }

            if (_checkForTimeout)
                CheckToHidePopup();
        }

        /// <summary>
        /// Advances the selection in a cycle and shows a popup that does not close by itself,
        /// carrying the new mirror's DescriptionKey. The previous camera is deactivated and its
        /// highlight hidden before the next one is activated.
        /// </summary>
        private void OnNextCameraConf()
        {
            if (_rearviews.Count == 0)
                return;

            // Prefix increment then modulo keeps the index in range: with 3 mirrors and index -1,
            // presses give 0, 1, 2, 0.
            currentRearviewIndex = ++currentRearviewIndex % _rearviews.Count;

            if (currentRearview.IsNotNull())
            {
                currentRearview.RearviewCamera.DeActivate();
            }

            if (currentSeletionRearview.IsNotNull())
            {
                currentSeletionRearview.gameObject.SetActive(false);
            }
            

            currentRearview = _rearviews[currentRearviewIndex];
            if (currentRearview.IsNotNull())
            {
                _popupStartTime = Time.time;
                _checkForTimeout = true;
                currentRearview.RearviewCamera.Activate();
                // The out parameter overwrites currentSeletionRearview, leaving it null when no
                // highlight named "Selection_" plus the mirror name exists.
                if ((_selectionRearviewsDictionary.TryGetValue("Selection_" + currentRearview.name, out currentSeletionRearview)))
                {
                    currentSeletionRearview.gameObject.SetActive(true);
                }
            }


            PopUpData data = ScriptableObject.CreateInstance<PopUpData>();
            data.message = currentRearview.DescriptionKey;
            data.autoClose = false;
            data.hideScreenOnShow = false;

            _guiService.ShowPopup(data, "DefaultBlockSmallPopupPrefab", POPUP_CLOSE_MODE.LAST);

        }

        /// <summary>
        /// Example: with timeout 5 and last input at Time.time 10, the popup closes at 15 or later;
        /// then the Camera map is re-enabled, the selection cleared and the highlight hidden.
        /// currentRearviewIndex is kept, so the next press continues from the last mirror.
        /// </summary>
        private void CheckToHidePopup()
        {
            if (Time.time - _popupStartTime >= rearviewConfigurationPopupTimeout)
            {
                _guiService.CloseLastPopup();

                inputmapService.SetMapEnabled("Camera", true);

                currentRearview = null;
                _checkForTimeout = false;
               
                if (currentSeletionRearview.IsNotNull())
                {
                    currentSeletionRearview.gameObject.SetActive(false);
                    currentSeletionRearview = null;
                }
            }
        }
        
        public void Dispose()
        {
        }

        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        #endregion
        
        #region EVENT TRIGGER METHODS
        #endregion
        
        #region  EVENT CALLBACKS


        #endregion

        #region  CLASS METHODS
        
        #endregion

        #region  PUBLIC CLASS METHODS
        /// <summary>
        /// Appends without checking for duplicates; any exception is reported as a soft-lock
        /// failure and logged.
        /// </summary>
        public void AddRearview(RearviewDescriptor rearviewDescriptor)
        {
            try
            {
                _rearviews.Add(rearviewDescriptor);
            }
            catch (Exception)
            {
                OnServiceFailed?.Invoke(this, ServiceExceptionManager.ExceptionCode.SERVICE_SOFTLOCKED_MIN, 2, "Add RearviewCamera to list failed");
                Debug.LogError("RearviewService Add RearviewCamera to list failed");
            }
        }

        /// <summary>
        /// Registers the descriptor's child camera in the static list, then applies the first
        /// configuration set whose ConfigurationId equals the descriptor's IdConfig. If none
        /// matches, the null configuration makes the try block throw, which is reported as a
        /// soft-lock failure and logged as a warning; the camera stays in the list either way.
        /// </summary>
        private void SetConfigurationRearview(RearviewDescriptor rearviewDescriptor)
        {
            int i;
            RearviewConfiguration.Sets rearviewConfiguration = null;
            var rearviewCamera = rearviewDescriptor.GetComponentInChildren<Camera>();
            _rearviewCameras.Add(rearviewCamera);
            for (i = 0; i < _rearviewsConfigurations.SetsRearviews.Count; i++)
            {
                if (rearviewDescriptor.IdConfig == _rearviewsConfigurations.SetsRearviews[i].ConfigurationId)
                {
                    rearviewConfiguration = RearviewsConfigurations.SetsRearviews[i];
                    if(RearviewsConfigurations.SetsRearviews[i].RenderPriority == Priority.HIGH || RearviewsConfigurations.SetsRearviews[i].RenderPriority == Priority.MID_HIGH)
                        _primaryRearviews.Add(rearviewDescriptor);
                    else
                        _secondaryRearviews.Add(rearviewDescriptor);
                    break;
                }
            }
            
            try
            {
                rearviewCamera.cullingMask = rearviewConfiguration.CullingMask;
                rearviewCamera.layerCullDistances = rearviewConfiguration.CullDistances.cullDistances;
                rearviewCamera.fieldOfView = rearviewConfiguration.Fov;
                rearviewCamera.nearClipPlane = rearviewConfiguration.Near;
                rearviewCamera.farClipPlane = rearviewConfiguration.Far;

                // Culling mirrors get a CullingCamera with a fixed list of seven distances and the
                // Fixed override mode.
                if (rearviewDescriptor.IsCullingRearview)
                {
                    var culling = rearviewCamera.gameObject.AddComponent<Core.CullingSystem.CullingCamera>();
                    culling.cullingDistances = new float[7]
                        { 15f, 30f, 50f, 100f, 150f, 200f, 300f};
                    culling.overrideMode = Core.CullingSystem.CullingCamera.OverrideDistance.Fixed;
                }

                rearviewDescriptor.RearviewCamera._isVrAdjustable = rearviewDescriptor.isRearViewVRAdjustable;
            }
            catch (Exception)
            {
                OnServiceFailed?.Invoke(this, ServiceExceptionManager.ExceptionCode.SERVICE_SOFTLOCKED_MIN, 1, 
                    "Set configuration RearviewCamera failed. Configuration is null");
                Debug.LogWarning("RearviewService Set configuration RearviewCamera failed. Configuration is null");
            }
        }

        /// <summary>
        /// Only the LW and HD Enviro versions change anything.
        /// </summary>
        private void ConfigurateEnviro()
        {
            switch (EnviroSkyMgr.instance.currentEnviroSkyVersion)
            {
                case EnviroSkyMgr.EnviroSkyVersion.None:
                    break;
                case EnviroSkyMgr.EnviroSkyVersion.LW:
                    ConfigurateLiteEnviro();
                    break;
                case EnviroSkyMgr.EnviroSkyVersion.HD:
                    ConfigurateHighEnviro();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Static because it only uses the static camera list. Each camera gets a lite additional
        /// camera without weather effects, its Enviro post-processing disabled and, if present, its
        /// lite sky rendering enabled with simple fog.
        /// </summary>
        private static void ConfigurateLiteEnviro()
        {
            foreach (Camera rearviewCamera in _rearviewCameras)
            {
                var enviroAdditionalCamera = rearviewCamera.gameObject.AddComponent<EnviroLiteAdditionalCamera>();
                enviroAdditionalCamera.addWeatherEffects = false;
                var skyRendering = rearviewCamera.GetComponent<EnviroSkyRenderingLW>();
                rearviewCamera.GetComponent<EnviroPostProcessing>().enabled = false;
                if (skyRendering)
                {
                    skyRendering.enabled = true;
                    skyRendering.simpleFog = true;
                }
            }
        }
        /// <summary>
        /// Same pattern as the lite path, but with the HD components and custom rendering settings
        /// that turn off volume clouds, volume lighting and distance blur while keeping fog.
        /// </summary>
        private static void ConfigurateHighEnviro()
        {
            foreach (Camera rearviewCamera in _rearviewCameras)
            {
                var enviroAdditionalCamera = rearviewCamera.gameObject.AddComponent<EnviroAdditionalCamera>();
                enviroAdditionalCamera.addWeatherEffects = false;
                var skyRendering = rearviewCamera.GetComponent<EnviroSkyRendering>();
                rearviewCamera.GetComponent<EnviroPostProcessing>().enabled = false;
                if (skyRendering)
                {
                    skyRendering.enabled = true;
                    skyRendering.useGlobalRenderingSettings = false;
                    skyRendering.customRenderingSettings.useVolumeClouds = false;
                    skyRendering.customRenderingSettings.useVolumeLighting = false;
                    skyRendering.customRenderingSettings.useDistanceBlur = false;
                    skyRendering.customRenderingSettings.useFog = true;
                }
            }
        }

        public RearviewConfiguration GetConfigurations()
        {   
            return RearviewsConfigurations;
        }

        /// <summary>
        /// Writes AVAILABLE or NOT_AVAILABLE as the float _State on every collected left material,
        /// then notifies OnLeftSwitched. These are shared materials, so every renderer using them
        /// changes.
        /// </summary>
        public void SwitchLeftRearviews(bool state)
        {        
            foreach (var material in _leftMaterialRearview)
            {
                material.SetFloat("_State", state ? (int) RearViewState.AVAILABLE : (int) RearViewState.NOT_AVAILABLE);
            }

            if (OnLeftSwitched.IsNotNull())
                OnLeftSwitched(state);
        }

        /// <summary>
        /// Right-side counterpart of SwitchLeftRearviews.
        /// </summary>
        public void SwitchRightRearviews(bool state)
        {     
            foreach (var material in _rightMaterialRearview)
            {
                material.SetFloat("_State", state ? (int) RearViewState.AVAILABLE : (int) RearViewState.NOT_AVAILABLE);
            }
            if (OnRightSwitched.IsNotNull())
                OnRightSwitched(state);
        }

        /// <summary>
        /// Returns the static list itself, not a copy.
        /// </summary>
        public List<Camera> GetRearviewCameras()
        {     
            return _rearviewCameras;   
        }

        /// <summary>
        /// Returns false at the first primary mirror outside the correct-angle range; with no
        /// primary mirrors it returns true.
        /// </summary>
        public bool CheckMirrorsRegulation()
        {
            for (int i = 0; i < _primaryRearviews.Count; i++)
            {
                var rearviewCamera = _primaryRearviews[i].RearviewCamera;
                if (!rearviewCamera.CheckSingleMirror(_correctAnglesMinValue, _correctAnglesMaxValue))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Gives each primary mirror a random setting within the correct-angle and random-cap
        /// bounds; secondary mirrors are left as they are.
        /// </summary>
        public void RandomizeMirrorsRegulation()
        {
            for (int i = 0; i < _primaryRearviews.Count; i++)
            {
                var rearviewCamera = _primaryRearviews[i].RearviewCamera;
                rearviewCamera.RandomizeSingleMirror(_correctAnglesMinValue, _correctAnglesMaxValue, _randomCapAnglesMinValue, _randomCapAnglesMaxValue);
            }
        }

        #endregion
    }
}
