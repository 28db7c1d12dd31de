/*
 * Places the user's vehicle by firing spawn signals on the signal bus, either at a spawn-point
 * transform or at an explicit position and rotation. Spawn points come from the spawn point
 * service: the current one at scene start, the next one when the circuit-map button is pressed,
 * and the nearest one when the RespawnManager reports a restricted-area entry. Instructor and
 * student stations exchange spawn positions through network messages, and each handler acts only
 * in its own simulator mode. InitializeInScene must run before FinalizeInScene, which uses the
 * RespawnManager created there.
 */
using UnityEngine;
using Zenject;
using TellaDor;
using VehicleDynamics;
using TellaDor.SimulatorModes;
using TellaDor.Signals;
using TellaDor.Services.Network;
using TellaDor.Services.Network.Messages;

namespace TellaDor.Services {
  /// <summary>
  /// This class is a service that is used to spawn vehicles based on the spawn points located on the circuit.
  /// </summary>
	public class VehicleSpawnerService : IVehicleSpawnerService
  {
    [Inject]
    private INetworkMessageService netService = null;

    [Inject]
    private ISimulatorModes simMode = null;

    [Inject]
    private ITrafficService trafficService = null;

    public string ServiceName
    {
      get
      {
        return this.GetType().ToString();
      }
    }


    /// <summary>
    /// Message ID for network send messages
    /// </summary>
    private NetworkMessageID networkMessageId;

    /// <summary>
    /// Message ID for user spawn network send messages
    /// </summary>
    private NetworkMessageID userSpawnMessageId;

    #region SERVICES_INJECTION
    private IInputService _inputService;
    private ISpawnPointService _spawnPointService;
    private readonly SignalBus _signalBus;
    private IVehicleService _vehicleService;
    private IGUIService _guiService;
    #endregion SERVICES_INJECTION

    public bool IsServiceReady { get; private set; }

    public event ServiceReady OnServiceReady;

    public event ServiceInitializationFailed OnServiceFailed;

    private RespawnManager respawnManager;

    private void InitNet()
    {
      // The server relays both response types to the other clients rather than back to the sender.
      netService.RegisterServerBroadcastOthers<PISpawnPositionNetMessage>(NetMessageType.PI_SPAWNRESPONSE);
      netService.RegisterServerBroadcastOthers<PISpawnPositionNetMessage>(NetMessageType.PI_USERSPAWNRESPONSE);


      // The handler ids are kept so NetDispose can unregister exactly these two handlers.
      networkMessageId = netService.RegisterClientMessageHandler<PISpawnPositionNetMessage>(
        NetMessageType.PI_SPAWNRESPONSE, 
        OnReceiveSpawnPosition
      );

      userSpawnMessageId = netService.RegisterClientMessageHandler<PISpawnPositionNetMessage>(
        NetMessageType.PI_USERSPAWNRESPONSE,
        OnReceiveUserSpawn
      );

    }

    private void NetDispose()
    {
      netService.UnRegisterClientMessageHandler(networkMessageId);
      netService.UnRegisterClientMessageHandler(userSpawnMessageId);
    }

    private void OnReceiveSpawnPosition(BaseNetMessage netMsg)
    {
      // Spawn responses are meant for the instructor station; stations in other modes drop them.
      if (!simMode.IsInstructorMode())
        return;
      PISpawnPositionNetMessage msg = netMsg as PISpawnPositionNetMessage;
      RequestSpawnAt(msg.position, msg.rotation);
    }

    private void OnReceiveUserSpawn(BaseNetMessage netMsg)
    {
      // User spawn responses move the vehicle only on a station in simulation mode.
      if (!simMode.IsSimulationMode())
        return;
      PISpawnPositionNetMessage msg = netMsg as PISpawnPositionNetMessage;
      RequestSpawnAt(msg.position, msg.rotation);
    }

    public void NetRequestSpawnAtDistance(float distance)
    {
      Vector3? pos = Vector3.zero;
      Quaternion? rot = Quaternion.identity;
      // The traffic service fills both out values. If either comes back without a value, a spawn
      // error is sent instead of a spawn request.
      trafficService.GetPositionRelativeToUserVehicle(distance, out pos, out rot);
      if(!pos.HasValue || !rot.HasValue)
      {
        netService.ClientSendErrorMessage(NetError.SPAWN);
      }else
        netService.ClientSendMessageToServer(
        NetMessageType.PI_SPAWNREQUEST,
        new PISpawnPositionNetMessage(pos.Value, rot.Value)
      );
    }

    public void NetRequestSpawnAt(Vector3 position, Quaternion rotation)
    {
      // This is sent as a user spawn request; OnReceiveUserSpawn handles the matching response on
      // simulation-mode stations.
      netService.ClientSendMessageToServer(
      NetMessageType.PI_USERSPAWNREQUEST,
      new PISpawnPositionNetMessage(position, rotation)
    );
    }

    #region VEHICLE_SPAWNER_SERVICE_IMPLEMENTATION

    public VehicleSpawnerService( IInputService inputService, ISpawnPointService spawnPointService,
                                  SignalBus signalBus, IVehicleService vehicleService, IGUIService guiService )
    {
      _inputService = inputService;
      _spawnPointService = spawnPointService;
      _signalBus = signalBus;
      _vehicleService = vehicleService;
      _guiService = guiService;
    }

    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
      _inputService.SubscribeButtonPressed(NextSpawnPoint, InputActionID.CIRCUIT_MAP);
      // The first placement uses the spawn point service's current index, which it set from the
      // exercise's SPAWN_POINT parameter or 1 when that parameter is absent.
      _signalBus.Fire(new SpawnRequestedSignalByTransform(_spawnPointService.CurrentSpawnPoint.transform));

      // The manager receives this service so it can call SpawnToTheNearestPoint when a restricted
      // area is entered.
      respawnManager = new RespawnManager(this, _guiService);
      InitNet();
      NotifyReady();
    }

    /// <summary>
    /// Helper method to request a spawn effect in the current SpawnPoint
    /// </summary>
    public void RequestSpawn()
    {
      _signalBus.Fire( new SpawnRequestedSignalByTransform(_spawnPointService.CurrentSpawnPoint.transform));
    }

    /// <summary>
    /// Helper method to request a spawn effect in a specific SpawnPoint
    /// </summary>
    public void RequestSpawnAt(int index)
    {
      // GetSpawnPointByIndex also makes this index current in the spawn point service, so later
      // cycling starts from here.
      Transform spawnPoint = _spawnPointService.GetSpawnPointByIndex(index).transform;
      // The instructor's vehicle follows the student's, so the student's station places it.
      if (simMode.IsInstructorMode())
        NetRequestSpawnAt(spawnPoint.position, spawnPoint.rotation);
      else
        _signalBus.Fire( new SpawnRequestedSignalByTransform(spawnPoint));
    }

    /// <summary>
    /// Helper method to request a spawn effect at a specific position and rotation
    /// </summary>
    public void RequestSpawnAt(Vector3 position, Quaternion rotation)
    {
      _signalBus.Fire( new SpawnRequestedSignalByVectorQuaternion(position, rotation));
    }

    public void SpawnToTheNearestPoint()
    {
      // Distance to each spawn point is measured from the main vehicle's interior transform.
      Transform myCar = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleTransform>().Transform;

      SpawnPointDescriptor spawnPointDescriptor = _spawnPointService.NearestSpawnPoint(myCar);

      _signalBus.Fire( new SpawnRequestedSignalByTransform(spawnPointDescriptor.transform));
    }

    public void FinalizeInScene()
    {
      // Restricted-area hooks are removed before the network handlers are unregistered.
      respawnManager.Release();
      NetDispose();
    }
    public void OnExerciseEndInScene()
    {
      // This stops spawn-point cycling by input; the network handlers stay registered until
      // FinalizeInScene.
      _inputService.UnsubscribeButtonPressed(NextSpawnPoint, InputActionID.CIRCUIT_MAP);
      IsServiceReady = false;
    }

    /// <summary>
    /// Set the spawn effect in the next point
    /// </summary>
    /// <param name="inputEventData">Input event.</param>
    private void NextSpawnPoint(InputEventData inputEventData)
    {
      // The service steps the index and wraps it. With three zones, index 3 gives (3+1)%4 = 0,
      // which is then passed to KeepInRange with bounds 1 and 3.
      SpawnPointDescriptor spawnPointDescriptor = _spawnPointService.NextSpawnPoint();

      _signalBus.Fire( new SpawnRequestedSignalByTransform(spawnPointDescriptor.transform));
    }

    private void NotifyReady()
    {
      IsServiceReady = true;

      if (OnServiceReady != null)
        OnServiceReady(this);
    }
    #endregion VEHICLE_SPAWNER_SERVICE_IMPLEMENTATION
  }
}
