/*
 * Keeps snow depth on deformable ground surfaces in step across simulation, instructor and replay
 * instances. Injection wires the services, starts the snow bundle load and registers network
 * handlers for the current mode. The orchestrator then calls InitializeInScene, which finds the
 * plow descriptor, fills the depth table, spawns cleaners, particles or cameras, subscribes to
 * buttons and culling events and flattens the current surfaces. A thickness change from a button,
 * a broadcast or the server's initial reply sets _enableDeformation and _thicknessSnowDefault,
 * then reflattens every tracked surface. Modified surfaces save a texture when culled and reload
 * it on respawn.
 */
namespace TellaDor.Services.EnvironmentService
{
    #region Usings
    
    using System;
    using System.Collections.Generic;
    using TellaDor.Services.Network.Messages;
    using TellaDor.Services.Network;
    using UnityEngine;
    using UnityEngine.Networking;
    using VehicleDynamics;
    using Zenject;
    using TellaDor.SimulatorModes;
    using Legacy.Culling;

    #endregion
    
    /// <summary>
    /// OnEnvEvent reports _enableDeformation to local listeners, and OnDSReady fires once
    /// InitializeInScene has built every subsystem.
    /// </summary>
    public class DeformableSurfaceEnvironment : EnvironmentEvent, IDeformableSurfaceEnvironment, IInitializeInScene, IFinalizeInScene
    {
        #region Fields
        
        /// <summary>
        /// Button ids handed to the input service for the four thickness presets; FinalizeInScene
        /// must unsubscribe with the same ids.
        /// </summary>
        private int _thicknessSnow0Input = 226; 
        private int _thicknessSnow15Input = 227; 
        private int _thicknessSnow30Input = 228; 
        private int _thicknessSnow40Input = 229; 
        
        private IContextService _contextService;
        private IBundleService _bundleService;
        private IInputService _inputService;
        private IGameObjectCreationService _gameObjectCreationService;
        private IEnvironmentService _envService;
        private INetworkMessageService _netMessage;
        private ICoroutineService _coroutineService;
        private IVehicleService _vehicleService;
        private CullingManager _cullingManager;
        private ISimulatorModes _simulatorModes;
        
        [SerializeField] 
        private SnowModifier _snowModifier;
        /// <summary>
        /// Fetched per simulator mode in GetSnowPlowDescriptor; its cast position, plow objects and
        /// camera prefab feed the controller, the spawned cleaners and the additional cameras.
        /// </summary>
        private SnowPlowDescriptor _snowPlowDescriptor = null;
        
        private DeformableSurfaceController _deformableSurfaceController = null;
        private TextureManager _textureManager = null;
        private SnowParticleHandler _snowParticleHandler = null;
        /// <summary>
        /// Target flatten depth per ThicknessSnowMode, indexed by the mode cast to int, so every
        /// mode used must cast into 0..3.
        /// </summary>
        private float[] _thicknessSnow = new float[4];
        private const string BundleName = "xx_xx_smp/snowcommon";
        /// <summary>
        /// Divisor for each preset depth: 0.15 becomes about 0.214, 0.30 about 0.429 and 0.40 about
        /// 0.571.
        /// </summary>
        public const float _factorThickness = 0.7f;
        private List<DeformableSurface> _deformableSurfaces;
        /// <summary>
        /// Together with _thicknessSnowDefault this is the shared state every thickness path
        /// writes; both travel in DeformableSurfaceMessage, and OnEnvEvent carries the flag.
        /// </summary>
        private bool _enableDeformation;
        private ThicknessSnowMode _thicknessSnowDefault;
        /// <summary>
        /// Cleaners spawned over the network, collected in OnNetSpawn and dropped in
        /// FinalizeInScene.
        /// </summary>
        private List<GameObject> _cleanersGO = new List<GameObject>();
        
        /// <summary>
        /// Weathers in which OnThicknessSnow refuses a change and sends an environment error
        /// instead.
        /// </summary>
        private List<EnvironmentParams.TWeather> _weatherNotAllowed = new List<EnvironmentParams.TWeather>()
            {
                EnvironmentParams.TWeather.ICY
            };
        private List<EnvironmentParams.TModifier> _modifiersNotAllowed = new List<EnvironmentParams.TModifier>()
            {
                EnvironmentParams.TModifier.AQUAPLANING,
                EnvironmentParams.TModifier.DEGRADEDASPHALT,
                EnvironmentParams.TModifier.OIL
            };

        /// <summary>
        /// Handler ids kept so FinalizeInScene can unregister the client handlers registered in
        /// Inject.
        /// </summary>
        private NetworkMessageID deformableSurfaceMessageId;
        private NetworkMessageID initialStatusMessageId;
        private NetworkMessageID thicknessDefaultMessageId;

        /// <summary>
        /// Preset depths in the units GetCollisionOffset returns; ThicknessSnow40 also scales
        /// controller values to real ones.
        /// </summary>
        private const float ThicknessSnow15 = 0.15f;
        private const float ThicknessSnow30 = 0.3f;
        private const float ThicknessSnow40 = 0.4f;
        private const float ThicknessSnow0 = 0f;

        /// <summary>
        /// In replay mode this must be set through SetReplayVehicle before InitializeInScene,
        /// because GetSnowPlowDescriptor reads it there.
        /// </summary>
        private GameObject _replayVehicle;
        
        #endregion
        
        #region Properties

        public override event EnvironmentEventDelegate OnEnvEvent;
        public event Action OnDSReady;
        /// <summary>
        /// Set only in instructor mode; InitAdditionalCamera runs twice there, so this ends up
        /// holding the camera under the remote vehicle's graphic.
        /// </summary>
        public Camera AdditionalCamera { get; private set; }
        public bool EnableDeformation => _enableDeformation;

        public ThicknessSnowMode ThicknessSnowDefault => _thicknessSnowDefault;

        #endregion
        
        #region Inject

	    [Inject]
        private void Inject(IOrchestrator o, IContextService ct, IBundleService b, IGameObjectCreationService s, IEnvironmentService e, IInputService i, INetworkMessageService nm, CullingManager cm,
            IVehicleService vs, ICoroutineService c, ISimulatorModes simulatorModes)
        {
            _contextService = ct;
            _inputService = i;
            _bundleService = b;
            _gameObjectCreationService = s;
            _envService = e;
            _netMessage = nm;
            _cullingManager = cm;
            _vehicleService = vs;
            _coroutineService = c;
            _simulatorModes = simulatorModes;

            SubscribeToFlow(o);
            
            // Loads now if the bundle service is ready, passing null so OnBundleReady skips
            // unsubscribing; otherwise waits for the ready event.
            if (_bundleService.IsServiceReady) OnBundleReady(null);
            else _bundleService.OnServiceReady += OnBundleReady;
            
            // The server relays each DeformableSurfaceMessage to the other clients, who handle it
            // in OnDeformableSurfaceMessage; the sender has already updated itself in
            // SendEnvEvent.
            _netMessage.RegisterServerBroadcastOthers<DeformableSurfaceMessage>(NetMessageType.ENVIRONMENT_DEFORMABLE_SURFACE);
            deformableSurfaceMessageId = _netMessage.RegisterClientMessageHandler<DeformableSurfaceMessage>(NetMessageType.ENVIRONMENT_DEFORMABLE_SURFACE, OnDeformableSurfaceMessage);

            // The simulation side answers initial-status requests with its default thickness; the
            // instructor side asks for it at once and handles the reply in
            // OnInitializeThicknessDefault.
            if (_simulatorModes.IsSimulationMode())
            {
                _netMessage.RegisterServerMessageHandler(NetMessageType.DEFORMABLESURFACE_INITIALSTATUS_REQUEST, OnRequest);
            }
            else if (_simulatorModes.IsInstructorMode())
            {
                // initialStatusMessageId and thicknessDefaultMessageId are only assigned in instructor mode.
                initialStatusMessageId = _netMessage.RegisterClientMessageHandler<DefSurfInitialStatusMessage>(NetMessageType.DEFORMABLESURFACE_INITIALSTATUS, OnDeformableSurfaceInitialStatus);
                thicknessDefaultMessageId = _netMessage.RegisterClientMessageHandler<IntNetMessage>(NetMessageType.DEFORMABLESURFACE_THICKNESS_DEFAULT, OnInitializeThicknessDefault);
                // Sent only after the handlers above exist, so the reply has somewhere to land.
                _netMessage.ClientSendMessageToServer(NetMessageType.DEFORMABLESURFACE_INITIALSTATUS_REQUEST);
            }
        }
        #endregion
        
        #region Subscribe Events

        public void SubscribeToFlow(IOrchestrator orchestrator)
        {
            orchestrator.SubscribeInitializeInScene(this);
            orchestrator.SubscribeFinalizeInScene(this);
        }

        #endregion
        
        #region IInitializeInScene and IFinalizeInScene

        private void OnBundleReady(IService service)
        {
            // A non-null argument means the call came from the ready event, so the handler
            // detaches itself and the bundle loads once.
            if (service.IsNotNull()) _bundleService.OnServiceReady -= OnBundleReady;
            _bundleService.LoadAllAssetsFromBundle(BundleName, OnBundleLoaded);
        }

        void OnBundleLoaded(UnityEngine.Object[] objects)
        {
        }
	    
	    /// <summary>
	    /// Order matters. The descriptor must be fetched before the controller is built from
	    /// _snowPlowDescriptor.surfaceCastPosition. The depth table must be filled before any flatten reads it.
	    /// </summary>
	    public void InitializeInScene()
	    {
            GetSnowPlowDescriptor();
            InitializeValueThickness();
            InitializeSystemsInVehicle();

            // Each preset button routes to OnThicknessSnow; Snow0 turns deformation off and the
            // other three turn it on.
            _inputService.SubscribeButtonPressed(OnThicknessSnow0, _thicknessSnow0Input);
            _inputService.SubscribeButtonPressed(OnThicknessSnow15, _thicknessSnow15Input);
            _inputService.SubscribeButtonPressed(OnThicknessSnow30, _thicknessSnow30Input);
            _inputService.SubscribeButtonPressed(OnThicknessSnow40, _thicknessSnow40Input);
            
            // Environment and culling subscriptions are mirrored one for one in FinalizeInScene.
            _envService.OnEnvConfiguration += OnEnvConfiguration;
            _cullingManager.OnDeformableSurfaceSpawn += OnDeformableSurfaceSpawn;
            _cullingManager.OnDeformableSurfaceDestroy += OnDeformableSurfaceDestroy;
            
            _deformableSurfaceController = new DeformableSurfaceController(_coroutineService, _snowPlowDescriptor.surfaceCastPosition);
            // TryGetValue leaves scenarioName null when the parameter is missing, and the texture
            // manager receives it either way.
            _contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out var scenarioName);
            _textureManager = new TextureManager(_coroutineService, scenarioName);
            // Only the instructor side reacts to texture files, and only the simulation side
            // drives snow particles, so _snowParticleHandler stays null in other modes.
            if (_simulatorModes.IsInstructorMode()) _textureManager.OnFilesInPI += OnFilesInPI;
            if (_simulatorModes.IsSimulationMode()) _snowParticleHandler = new SnowParticleHandler(_vehicleService, _coroutineService, _envService);

            // Surfaces are fetched from the culling manager before the default thickness is
            // applied to them; the configuration handler then runs once with the current config.
            _deformableSurfaceController.InitEnabledDeformableSurfaces();
            
            CurrentDeformableSurfaces();
            InitializeDeformableSurfaces();
            OnEnvConfiguration(_envService.EnvironmentConfig);
            
            // Listeners hear of readiness only after every system above exists.
            if(OnDSReady.IsNotNull()) OnDSReady.Invoke();
        }

        /// <summary>
        /// Takes the descriptor from the main vehicle in simulation, the remote vehicle's graphic
        /// in instructor mode and the replay vehicle in replay; in any other mode it stays null.
        /// </summary>
        private void GetSnowPlowDescriptor()
        {
            if (_simulatorModes.IsSimulationMode()) 
                _snowPlowDescriptor = _vehicleService.MainVehicle.GetComponentInVehicle<SnowPlowDescriptor>();
            else if (_simulatorModes.IsInstructorMode()) 
                _snowPlowDescriptor = _vehicleService.RemoteMotorVehicle.GetComponentInGraphicVehicle<SnowPlowDescriptor>();
            else if (_simulatorModes.IsReplayMode()) 
                _snowPlowDescriptor = _replayVehicle.GetComponent<SnowPlowDescriptor>();
        }

        /// <summary>
        /// Snow0 stays 0 while the others are divided by _factorThickness, e.g. 0.40 / 0.7 ≈ 0.571
        /// for Snow40.
        /// </summary>
        private void InitializeValueThickness()
        {
            _thicknessSnow[(int)ThicknessSnowMode.Snow0] = ThicknessSnow0;
            _thicknessSnow[(int)ThicknessSnowMode.Snow15] = ThicknessSnow15 / _factorThickness;
            _thicknessSnow[(int)ThicknessSnowMode.Snow30] = ThicknessSnow30 / _factorThickness;
            _thicknessSnow[(int)ThicknessSnowMode.Snow40] = ThicknessSnow40 / _factorThickness;
        }

        /// <summary>
        /// Instructor mode gets extra cameras on both vehicles. Other modes spawn each plow
        /// object's cleaners, and simulation also spawns its blade particles.
        /// </summary>
        private void InitializeSystemsInVehicle()
        {
            if (_simulatorModes.IsInstructorMode())
            {
                InitAdditionalCamera(_vehicleService.MainVehicle.Model3D.transform);
                InitAdditionalCamera(_vehicleService.RemoteMotorVehicle.GraphicVehicle.transform);
            }
            else
            {
                foreach (var snowPlowObject in _snowPlowDescriptor.snowPlowObjects)
                {
                    // Each cleaner is created over the network and attached to that plow object's
                    // bones by OnNetSpawn once it exists.
                    _gameObjectCreationService.NetCreate(snowPlowObject._cleaners, (go) => OnNetSpawn(go, snowPlowObject._bones));
                    if (_simulatorModes.IsSimulationMode())
                        _gameObjectCreationService.NetCreate(snowPlowObject._particleSystem.particleSystemGO, (go) => OnNetParticleSpawn(go, snowPlowObject._bones, snowPlowObject._particleSystem.bladePosition));
                }
            }
        }
        
        /// <summary>
        /// Parents a spawned particle system to the blade bones with zero local offset and
        /// rotation, then registers it with the handler for its blade position; it is only
        /// requested in simulation mode, where the handler exists.
        /// </summary>
        private void OnNetParticleSpawn(GameObject gameObject, Transform parent, BladeParticleSystem.BladePosition bladePosition)
        {
            gameObject.transform.SetParent(parent);
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localRotation = Quaternion.identity;
            _snowParticleHandler.AddParticleSystem(gameObject, bladePosition);
        }

        /// <summary>
        /// Attaches a spawned cleaner to its bones with zero local pose and disables its vehicle
        /// sync component in replay mode. Each spawn also sends the current state to local
        /// listeners and the server.
        /// </summary>
        private void OnNetSpawn(GameObject gameObject, Transform parent)
        {
            gameObject.transform.SetParent(parent);
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localRotation = Quaternion.identity;
            if (_simulatorModes.IsReplayMode()) gameObject.GetComponent<AttachToSnowPlowVehicleSync>().enabled = false;
            _cleanersGO.Add(gameObject);
            SendEnvEvent();
        }

        private void CurrentDeformableSurfaces()
        {
            _deformableSurfaces = _cullingManager.CurrentDeformableSurfaces();
        }

        /// <summary>
        /// Acts only in simulation mode and only when SNOW_THICKNESS exists. For "0.30" the mode
        /// becomes Snow30, every current surface is flattened to about 0.429 and the state is sent
        /// out.
        /// </summary>
        private void InitializeDeformableSurfaces()
        {
            if (_simulatorModes.IsSimulationMode())
            {
                if (_contextService.OriginalExerciseParameteres.TryGetValue("SNOW_THICKNESS", out var snowThickness))
                {
                    _thicknessSnowDefault = GetThicknessModeDefault(snowThickness);
                    _coroutineService.StartCoroutine(this, _deformableSurfaceController.FlattenOffsetMap(_thicknessSnow[(int)ThicknessSnowDefault], _deformableSurfaces));
                    SendEnvEvent();
                }
            }
        }

        /// <summary>
        /// Unregisters the handlers, restores the surfaces, unsubscribes input and events, then
        /// clears the lists and releases the texture manager and controller.
        /// </summary>
        public void FinalizeInScene()
        {
            _netMessage.UnRegisterClientMessageHandler(deformableSurfaceMessageId);
            _netMessage.UnRegisterClientMessageHandler(initialStatusMessageId);
            _netMessage.UnRegisterClientMessageHandler(thicknessDefaultMessageId);
            
            // Runs before _deformableSurfaces is cleared and nulled below, since it walks that
            // list.
            RestoreDeformables();

            _inputService.UnsubscribeButtonPressed(OnThicknessSnow0, _thicknessSnow0Input);
            _inputService.UnsubscribeButtonPressed(OnThicknessSnow15, _thicknessSnow15Input);
            _inputService.UnsubscribeButtonPressed(OnThicknessSnow30, _thicknessSnow30Input);
            _inputService.UnsubscribeButtonPressed(OnThicknessSnow40, _thicknessSnow40Input);
            
            _envService.OnEnvConfiguration -= OnEnvConfiguration;
            _cullingManager.OnDeformableSurfaceSpawn -= OnDeformableSurfaceSpawn;
            _cullingManager.OnDeformableSurfaceDestroy -= OnDeformableSurfaceDestroy;
            if (_simulatorModes.IsInstructorMode()) _textureManager.OnFilesInPI -= OnFilesInPI;

            _deformableSurfaces.Clear();
            _deformableSurfaces = null;
            _weatherNotAllowed.Clear();
            _weatherNotAllowed = null;
            _modifiersNotAllowed.Clear();
            _modifiersNotAllowed = null;
            if(_snowParticleHandler.IsNotNull()) _snowParticleHandler.Clear();
            _cleanersGO.Clear();
            _cleanersGO = null;
            _textureManager.Release();
            _deformableSurfaceController.Release();
        }

        private void RestoreDeformables()
        {
            foreach (DeformableSurface deformableSurface in _deformableSurfaces)
            {
                deformableSurface.Restore();
            }
        }
        
        #endregion
        
        #region Events
        private void OnThicknessSnow0(InputEventData obj)
        {
            OnThicknessSnow(false, ThicknessSnowMode.Snow0);
        }
        
        private void OnThicknessSnow15(InputEventData obj)
        {
            OnThicknessSnow(true, ThicknessSnowMode.Snow15);
        }

        private void OnThicknessSnow30(InputEventData obj)
        {
            OnThicknessSnow(true, ThicknessSnowMode.Snow30);
        }

        private void OnThicknessSnow40(InputEventData obj)
        {
            OnThicknessSnow(true, ThicknessSnowMode.Snow40);
        }
        
        /// <summary>
        /// In a disallowed weather nothing changes and an environment error is sent. Otherwise the
        /// new state is stored and every tracked surface is flattened to the new depth. The state
        /// then goes to local listeners and the server, which relays it to the other clients.
        /// </summary>
        public void OnThicknessSnow(bool enable, ThicknessSnowMode thickness)
        {
            if (_weatherNotAllowed.Contains(_envService.EnvironmentConfig.CurrentWeather))
            {
                _netMessage.ClientSendErrorMessage(NetError.ENVIRONMENT);
                return;
            }

            _enableDeformation = enable;
            _thicknessSnowDefault = thickness;

            // Clearing the modified list means OnDeformableSurfaceDestroy saves nothing for a
            // surface until the controller records it as modified again.
            _deformableSurfaceController.ModifiedCurrentSurfaces.Clear();
            _textureManager.RemoveFiles();
            _coroutineService.StartCoroutine(this, _deformableSurfaceController.FlattenOffsetMap(_thicknessSnow[(int) ThicknessSnowDefault], _deformableSurfaces));
            
            SendEnvEvent();
        }
        #endregion
        
        #region Environment Configuration actions
        void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
        }
        #endregion
        
        #region CullingManager
        /// <summary>
        /// A surface coming back from culling is initialised with the shared list and restored
        /// before any texture or flatten is applied.
        /// </summary>
        void OnDeformableSurfaceSpawn(DeformableSurface deformableSurface)
        {
           deformableSurface.Init(_deformableSurfaces);
           deformableSurface.Restore();
           // A surface whose name has a loaded texture file gets that saved deformation back;
           // otherwise it is flattened to the current default depth and its own deform flag is
           // cleared.
           if (_textureManager.LoadedTexturesFiles.Contains(deformableSurface.name))
           {
               _textureManager.LoadTexture(deformableSurface);
           }
           else
           {
               FlattenOffsetMap(deformableSurface);
               deformableSurface.DeformEnabled = false;
           }
        }
        
        /// <summary>
        /// Only surfaces the controller recorded as modified are saved as textures and dropped from
        /// its list; an untouched surface leaves no file and is flattened on its next spawn.
        /// </summary>
        void OnDeformableSurfaceDestroy(DeformableSurface deformableSurface)
        {
            if (!_deformableSurfaceController.ModifiedCurrentSurfaces.Contains(deformableSurface)) return; 
            _textureManager.SaveTexture(deformableSurface);
            _deformableSurfaceController.RemoveSurfaceInList(deformableSurface);
        }

        private void FlattenOffsetMap(DeformableSurface deformableSurface)
        {
            _coroutineService.StartCoroutine(this, _deformableSurfaceController.FlattenOffsetMap(_thicknessSnow[(int) ThicknessSnowDefault], deformableSurface));
        }

        #endregion
        #region Vehicle Dynamic
        /// <summary>
        /// Converts the controller's value at a point into real depth; a controller value of 0.5
        /// gives 0.5 × 0.4 = 0.2.
        /// </summary>
        public float GetCollisionOffset(Vector3 point)
        {
            float simulatedValue = _deformableSurfaceController.GetCollisionOffset(point);
            return SimulateValueToReal(simulatedValue);
        }

        public void SetReplayVehicle(GameObject replayVehicle)
        {
            _replayVehicle = replayVehicle;
        }
        
        private float SimulateValueToReal(float simulatedValue)
        {
            return simulatedValue * ThicknessSnow40;

        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Matches exact strings only and sets _enableDeformation as a side effect; "0.3" or "0.40
        /// " fall to the default, which gives Snow0 with deformation off.
        /// </summary>
        private ThicknessSnowMode GetThicknessModeDefault(string snowThickness)
        {
            switch (snowThickness)
            {
                case "0.0":
                    _enableDeformation = false;
                    return ThicknessSnowMode.Snow0;
                case "0.15":
                    _enableDeformation = true;
                    return ThicknessSnowMode.Snow15;
                case "0.30":
                    _enableDeformation = true;
                    return ThicknessSnowMode.Snow30;
                case "0.40":
                    _enableDeformation = true;
                    return ThicknessSnowMode.Snow40;
                default:
                    _enableDeformation = false;
                    return ThicknessSnowMode.Snow0;
            }
        }
        
        #endregion
        
        #region Network
        
        /// <summary>
        /// Handles a change made on another client and relayed by the server. It mirrors
        /// OnThicknessSnow without the weather check and raises only the local event, so the change
        /// is not sent back to the server.
        /// </summary>
        void OnDeformableSurfaceMessage(BaseNetMessage msg)
        {
            var message = msg as DeformableSurfaceMessage;
            _enableDeformation = message.value;
            _thicknessSnowDefault = message.thicknessSnowMode;
            
            _deformableSurfaceController.ModifiedCurrentSurfaces.Clear();
            _textureManager.RemoveFiles();
            _coroutineService.StartCoroutine(this, _deformableSurfaceController.FlattenOffsetMap(_thicknessSnow[(int) ThicknessSnowDefault], _deformableSurfaces));
            
            SendLocalEvent();
        }

        /// <summary>
        /// Local listeners are told first, then the server, which broadcasts to the other clients.
        /// </summary>
        void SendEnvEvent()
        {
            SendLocalEvent();
            _netMessage.ClientSendMessageToServer(NetMessageType.ENVIRONMENT_DEFORMABLE_SURFACE, new DeformableSurfaceMessage(_enableDeformation, _thicknessSnowDefault));
        }
        
        private void SendLocalEvent()
        {
            if (OnEnvEvent.IsNotNull()) OnEnvEvent(this, _enableDeformation);
        }

        /// <summary>
        /// The instructor side's reply to its initial request. The int is cast back to
        /// ThicknessSnowMode, deformation is on for any mode but Snow0, all surfaces are flattened
        /// to that depth and only local listeners are told.
        /// </summary>
        private void OnInitializeThicknessDefault(BaseNetMessage message)
        {
            _thicknessSnowDefault = (ThicknessSnowMode)(message as IntNetMessage).value;

            _enableDeformation = _thicknessSnowDefault != ThicknessSnowMode.Snow0;
            _coroutineService.StartCoroutine(this, _deformableSurfaceController.FlattenOffsetMap(_thicknessSnow[(int) ThicknessSnowDefault], _deformableSurfaces));
            
            SendLocalEvent();
        }

        private void OnDeformableSurfaceInitialStatus(BaseNetMessage message)
        {
            DefSurfInitialStatusMessage defSurfMessage = message as DefSurfInitialStatusMessage;
            
            _textureManager.ReadNetTexture(defSurfMessage);
        }
        
        /// <summary>
        /// Replies only to the requesting connection, sending the current default mode as an int.
        /// </summary>
        private void OnRequest(NetworkMessage netMsg)
        {
            _netMessage.ServerSendMessageToClient(netMsg.conn, NetMessageType.DEFORMABLESURFACE_THICKNESS_DEFAULT, new IntNetMessage((int) ThicknessSnowDefault));
        }
        #endregion

        #region Camera Deformable Surfaces
        /// <summary>
        /// Instantiates the descriptor's camera prefab under the given vehicle. Unity treats a zero
        /// per-layer cull distance as the far clip plane, so only the Water layer is culled early,
        /// at 100 units.
        /// </summary>
        private void InitAdditionalCamera(Transform transformVehicles)
        {
            AdditionalCamera = UnityEngine.Object.Instantiate(_snowPlowDescriptor._additionalCamera, transformVehicles).GetComponent<Camera>();
            float[] layerCullDistances = new float[32];
            layerCullDistances[LayerMask.NameToLayer("Water")] = 100f;
            AdditionalCamera.layerCullDistances = layerCullDistances;
        }
        #endregion
        #region Instructor mode
        /// <summary>
        /// Instructor only: for a reported file, the first tracked surface with that name is
        /// restored and reloaded, but only if the texture manager lists the name as loaded.
        /// </summary>
        private void OnFilesInPI(string file)
        {
            for (int i = 0; i < _deformableSurfaces.Count; i++)
            {
                if (_deformableSurfaces[i].name != file) continue;
                if (!_textureManager.LoadedTexturesFiles.Contains(_deformableSurfaces[i].name)) continue;
                _deformableSurfaces[i].Restore();
                _textureManager.LoadTexture(_deformableSurfaces[i]);
                break;
            }
        }
        #endregion
    }
}
