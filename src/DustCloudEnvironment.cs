/*
 * Toggles a networked dust cloud that follows the main vehicle. A button press is refused at night
 * or in weather other than SUNNY or CLOUDY, and otherwise flips visibility. The first flip spawns
 * the cloud over the network, and later flips only start or stop its emitter. Each local change
 * raises OnEnvEvent and sends the new state to the server. Remote messages update the scene's
 * existing cloud without resending anything. Scene start and end register and remove the handlers
 * and reset the state.
 */
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using Object = UnityEngine.Object;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

public class DustCloudEnvironment : EnvironmentEvent, IInitializeInScene, IFinalizeInScene
{
    public override event EnvironmentEventDelegate OnEnvEvent;
    
    private IGameObjectCreationService _gameObjectCreationService;
    private IEnvironmentService _envService;
    private IVehicleService _vehicleService;
    private IInputService _inputService;
    private INetworkMessageService _netMessage;
    
    /// <summary>
    /// The same code is passed to subscribe and unsubscribe, so both must agree for the handler to
    /// be removed.
    /// </summary>
    private int dustCloudInput = 225;
    
    [SerializeField] private DustCloud _dustCloud;
    private DustCloud _dustCloudPrefab;
    /// <summary>
    /// FinalizeInScene nulls this list, so InitializeInScene rebuilds it.
    /// </summary>
    private List<TWeather> _weatherAllowed = new List<TWeather>(){ TWeather.SUNNY, TWeather.CLOUDY };
    
    /// <summary>
    /// Flipped by Refresh and overwritten by incoming network messages.
    /// </summary>
    public bool _isVisible = false;
    /// <summary>
    /// Becomes true once _dustCloud refers to a scene instance, obtained either by spawning or by a
    /// scene lookup.
    /// </summary>
    private bool _init = false;
    private NetworkMessageID netMessageId;
    

    [Inject]
    void Inject(IOrchestrator o, IGameObjectCreationService s, IEnvironmentService e, IVehicleService v, IInputService i, INetworkMessageService nm)
    {
        _gameObjectCreationService = s;
        _envService = e;
        _vehicleService = v;
        _inputService = i;
        _netMessage = nm;

        // The server broadcast is registered once per injection, while the client handler is
        // registered on every InitializeInScene and removed on every FinalizeInScene.
        _netMessage.RegisterServerBroadcastOthers<SingleBoolNetMessage>(NetMessageType.ENVIRONMENT_EVENT);
        // _dustCloud is later replaced by the spawned instance, so the serialized reference is
        // kept here as the spawn template.
        _dustCloudPrefab = _dustCloud;
        
        SubscribeToFlow(o);
    }
    
    /// <summary>
    /// Applies a state received from the network. On the first message it looks up the already
    /// spawned cloud in the scene instead of spawning one, and it raises OnEnvEvent without sending
    /// to the server.
    /// </summary>
    private void onEvent(BaseNetMessage msg)
    {
        SingleBoolNetMessage eventMessage = msg as SingleBoolNetMessage;
        _isVisible = eventMessage.value;

        if (!_init)
        {
            _dustCloud = Object.FindObjectOfType<DustCloud>();
            _dustCloud.Init();
            _init = true;
        }
        
        _dustCloud.EmitterEnabled(_isVisible);
        if (ObjectUtil.IsNotNull(OnEnvEvent)) OnEnvEvent(this, _isVisible);
    }
    
    private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
    {
        // Acts only while visible. Because Refresh toggles, night or a disallowed weather turns a
        // visible cloud off, for example true becoming false and stopping the emitter.
        if (!_isVisible) return;
        if (environmentConfiguration.CurrentDaytime == TDaytime.NIGHT)
        {
            Refresh();
        }
        else if (!_weatherAllowed.Contains(environmentConfiguration.CurrentWeather))
        {
            Refresh();
        }
    }
    
    public void SubscribeToFlow(IOrchestrator orchestrator)
    {
        orchestrator.SubscribeInitializeInScene(this);
        orchestrator.SubscribeFinalizeInScene(this);
    }

    public void InitializeInScene()
    {
        // The returned id is what FinalizeInScene needs to unregister this handler.
        netMessageId =_netMessage.RegisterClientMessageHandler<SingleBoolNetMessage>(NetMessageType.ENVIRONMENT_EVENT, onEvent);
        _weatherAllowed = new List<TWeather>(){ TWeather.SUNNY, TWeather.CLOUDY };
        _inputService.SubscribeButtonPressed(OnDustCloud, dustCloudInput);
        _envService.OnEnvConfiguration += OnEnvConfiguration;
        
        _isVisible = false;
        // Clearing _init makes the first toggle in the new scene spawn a fresh cloud instead of
        // reusing the previous scene's reference.
        _init = false;
    }

    public void FinalizeInScene()
    {
        _netMessage.UnRegisterClientMessageHandler(netMessageId);
        _inputService.UnsubscribeButtonPressed(OnDustCloud, dustCloudInput);
        _envService.OnEnvConfiguration -= OnEnvConfiguration;
        
        _weatherAllowed?.Clear();
        _weatherAllowed = null;
    }

    /// <summary>
    /// Refuses the toggle with an ENVIRONMENT error at night or in a weather outside the allowed
    /// list, and otherwise flips visibility through Refresh.
    /// </summary>
    private void OnDustCloud(InputEventData eventData)
    {
        if (_envService.EnvironmentConfig.CurrentDaytime == TDaytime.NIGHT)
        {
            _netMessage.ClientSendErrorMessage(NetError.ENVIRONMENT);
        }
        else if (!_weatherAllowed.Contains(_envService.EnvironmentConfig.CurrentWeather))
        {
            _netMessage.ClientSendErrorMessage(NetError.ENVIRONMENT);
        }
        else Refresh();
    }

    private void Refresh()
    {
        // Flipped before branching so the spawn callback reads the new state. On the first press
        // false becomes true, and OnNetSpawn starts the emitter.
        _isVisible = !_isVisible;
        if (!_init)
        {
            CreateDustCloud();
        }
        else
        {
            _dustCloud.EmitterEnabled(_isVisible);
            SendEnvEvent();
        }
    }

    private void CreateDustCloud()
    {
        // The serialized prefab kept at injection serves as the spawn template.
        _gameObjectCreationService.NetCreate(_dustCloudPrefab.gameObject, OnNetSpawn);
    }

    private void OnNetSpawn(GameObject dustCloudObject)
    {
        // Init must come before EmitterEnabled because Init fetches the ParticleSystem that
        // EmitterEnabled uses.
        _dustCloud = dustCloudObject.GetComponent<DustCloud>();
        _dustCloud.Init();
        _dustCloud.EmitterEnabled(_isVisible);
        
        PositionateDustCloud(dustCloudObject);

        // Set only once the spawned cloud is set up and positioned, and the first event is sent
        // just after.
        _init = true;
        SendEnvEvent();
    }

    private void PositionateDustCloud(GameObject dustCloudObject)
    {
        // The HUD data chooses the parent, either the vehicle or the driving-camera pivot. For any
        // other value the cloud is not reparented, and the offset below applies relative to its
        // current parent.
        if(_vehicleService.StaticInfo.HudData._dustCloudParent == HUDVehicleData.DustCloudParent.vehicle)
            _vehicleService.MainVehicle.AddChild(dustCloudObject.transform);
        else if(_vehicleService.StaticInfo.HudData._dustCloudParent == HUDVehicleData.DustCloudParent.drivingCameraPivot)
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_vehicleService.MainVehicle.GetComponentInVehicle<CameraPivotDescritor>().transform, dustCloudObject.transform);

        dustCloudObject.transform.localPosition = _vehicleService.StaticInfo.HudData._dustCloudOffset;
    }

    private void SendEnvEvent()
    {
        // The server message is sent only inside this check, so peers are told only when
        // OnEnvEvent has subscribers.
        if (ObjectUtil.IsNotNull(OnEnvEvent))
        {
            OnEnvEvent(this, _isVisible);
            _netMessage.ClientSendMessageToServer(NetMessageType.ENVIRONMENT_EVENT, new SingleBoolNetMessage(_isVisible));
        }
    }
}
