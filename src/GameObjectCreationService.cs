/*
 * Creates, pools and destroys scene objects, either locally through an EntityPool or over the
 * network through client-to-server spawn and destroy requests. Local creation either returns an
 * instance at once (Create) or queues a callback by name and completes in OnSpawn when the pool
 * delivers the object. Every created object passes through BroadcastEvents, so listeners hear
 * about network, replay and general spawns. For network prefabs, NetCreate sends a SPAWN_REQUEST
 * tagged with an increasing request id. The server instantiates and spawns the object in
 * FinishSpawn and answers with SPAWN_RESPONSE. The client then injects its local copy and invokes
 * the callback stored for that id. InitializeInScene registers the message handlers, and
 * FinalizeInScene tears down the pool, the callbacks and, on the host, the spawned objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;
using TellaDor.Services;

public class GameObjectCreationService : MonoService, IGameObjectCreationService
{
	/// <summary>
	/// Static, so ids keep rising across instances of the service; the first NetCreate that reaches
	/// the network sends id 1.
	/// </summary>
	private static int requestId = 0;


	/// <summary>
	/// Identities this peer spawned as server, destroyed again in NetFinalize when running as host.
	/// </summary>
	private List<NetworkIdentity> spawnedIdentities = new List<NetworkIdentity>();

	/// <summary>
	/// Client callbacks waiting for a SPAWN_RESPONSE, keyed by the request id sent with the
	/// request.
	/// </summary>
	private Dictionary<int, Action<GameObject>> netSpawnCallback = new Dictionary<int, Action<GameObject>>();

	// Services
	EntityPool pool;
	private IBundleService _bundleService;
	private DiContainer _container;
	/// <summary>
	/// Callbacks queued per entity name, served first in, first out, as pooled objects arrive in
	/// OnSpawn.
	/// </summary>
	private Dictionary<string, List<Action<GameObject>>> spawnCallback;
	private INetworkService _netService;
	private INetworkMessageService _netMessageService;
	private NetworkMessageID networkMessageId;


	public override event ServiceReady OnServiceReady;
	public override event ServiceInitializationFailed OnServiceFailed;

	public event Action<GameObject> OnGameObjectCreation;
	public event Action<GameObject> OnNetGameObjectCreation;
	public event Action<GameObject> OnReplayGameObjectSpawn;



	[Inject]
	private void Construct(IBundleService bundles, DiContainer container, INetworkService netService, INetworkMessageService netMessageService)
	{
		_bundleService = bundles;
		_container = container;
		_netMessageService = netMessageService;
		_netService = netService;
		spawnCallback = new Dictionary<string, List<Action<GameObject>>>();
		pool = new EntityPool(_bundleService, _container);

		
	}

	public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
	{
		// When CheckInstance reports another instance, the failure event is raised and neither the
		// network handlers nor the ready event are set up.
		if (CheckInstance())
		{
			if (OnServiceFailed != null) OnServiceFailed(this, TellaDor.Exceptions.JALTALORExceptionType.INITIALIZATION_FAILURE, 1, String.Format("Service {0} has been instanced twice", ServiceName));
			return;
		}

		RegisterNetMessages();
        // Raised without a null check, so a listener must be subscribed before InitializeInScene
        // runs.
        OnServiceReady(this);
	}

	public void FinalizeInScene()
    {
        pool.Destroy();

        spawnCallback.Clear();
        spawnCallback = null;
        NetFinalize();
	}

	public bool IsEntityAvailable(string entityName)
	{
		return pool.HasObject(entityName);
	}

	public void LoadEntity(string entityName)
	{
        // Passes a no-op callback, so the caller gets no notification when loading finishes.
        pool.LoadEntity(entityName, o => { });
	}

	public void GetEntity(string entityName, Action<GameObject> onLoad)
    {
        pool.GetPrefab(entityName, onLoad);
    }

    public GameObject Create(string entityname)
    {
        GameObject spawned = pool.GetObject(entityname);
        BroadcastEvents(spawned);
        return spawned;
    }

    public GameObject Create(GameObject prefab)
    {
        GameObject spawned = pool.GetObject(prefab);
        BroadcastEvents(spawned);
        return spawned;
    }

    public void Spawn(GameObject prefab, Action<GameObject> onLoad)
	{
		// Registering first means the callback is already queued when OnSpawn looks it up, even if
		// the pool answers within this call.
		RegisterCallback(prefab.name, onLoad);
		pool.GetObject(prefab, OnSpawn);
	}

	public void SafeCreate(string entityName, Action<GameObject> onLoad)
	{
        RegisterCallback(entityName, onLoad);
		pool.GetObject(entityName, OnSpawn);
    }

	public void Release(GameObject spawned)
	{
		pool.ReleaseObject(spawned);
	}

	private void OnSpawn(GameObject spawnedGo)
	{
		BroadcastEvents(spawnedGo);
		CallCallback(spawnedGo);
	}

	private void RegisterCallback(string name, Action<GameObject> callback)
	{
		if (!spawnCallback.ContainsKey(name))
			spawnCallback.Add(name, new List<Action<GameObject>>());
		spawnCallback[name].Add(callback);
	}

	private void CallCallback(GameObject spawnedGo)
	{
		// The instance name is normalised with RemoveCloneSuffix so it matches the name the
		// callback was registered under.
		string key = spawnedGo.name.RemoveCloneSuffix();
		List<Action<GameObject>> callbacks = spawnCallback[key];
		// Callbacks for one name are served in request order: two SafeCreate calls for the same
		// name receive the first and second delivered objects respectively.
		Action<GameObject> callback = callbacks[0];
		callbacks.RemoveAt(0);
		// Empty lists are removed, so the map only holds names that still have pending requests.
		if (callbacks.Count == 0)
			spawnCallback.Remove(key);
		// The entry is removed before invoking, so a callback that requests the same name again
		// does not disturb this one.
		callback.Invoke(spawnedGo);
	}

	private void BroadcastEvents(GameObject spawnedGo)
	{
		// One object can trigger several events; a runtime network object or replay object also
		// receives the general OnGameObjectCreation notification.
		if (spawnedGo.IsRuntimeNetObject() && ObjectUtil.IsNotNull(OnNetGameObjectCreation))
            OnNetGameObjectCreation.Invoke(spawnedGo);
		
		if (spawnedGo.IsReplayObject() && ObjectUtil.IsNotNull(OnReplayGameObjectSpawn))
            OnReplayGameObjectSpawn.Invoke(spawnedGo);

		if (ObjectUtil.IsNotNull(OnGameObjectCreation))
			OnGameObjectCreation.Invoke(spawnedGo);
	}

	private void RegisterNetMessages()
	{
		_netMessageService.RegisterServerMessageHandler(NetMessageType.SPAWN_REQUEST, SpawnRequest);
		_netMessageService.RegisterServerMessageHandler(NetMessageType.DESTROY_REQUEST, NetDestroy);
        networkMessageId = _netMessageService.RegisterClientMessageHandler<SpawnResponseNetMessage>(NetMessageType.SPAWN_RESPONSE, SpawnResponse);
    }

	public void NetCreate(GameObject prefab, Action<GameObject> onNetSpawn)
	{
		// Falls back to a local pooled spawn when disconnected or when the prefab is not a network
		// object; the callback then arrives through OnSpawn instead of SpawnResponse.
		if (!(_netService.IsConnected() && prefab.IsNetGameObject()))
		{
			Spawn(prefab, onNetSpawn);
			return;
		}

		requestId++;
		netSpawnCallback.Add(requestId, onNetSpawn);
		// Sends both name and assetId, so the server can use an already registered prefab or load
		// it by name from a bundle.
		_netMessageService.ClientSendMessageToServer(NetMessageType.SPAWN_REQUEST, new SpawnRequestNetMessage(requestId, prefab.name, prefab.GetComponent<NetworkIdentity>().assetId));
    }

	private void SpawnRequest(NetworkMessage message)
	{
		SpawnRequestNetMessage spawnRequest = message.ReadMessage<SpawnRequestNetMessage>();

		GameObject registeredGo = _netService.GetRegisteredGameObject(spawnRequest.assetId);
		// Runs on the server: a prefab registered under the asset id is used directly, otherwise
		// the bundle is loaded asynchronously and the spawn finishes in its callback.
		if (ObjectUtil.IsNotNull(registeredGo))
			FinishSpawn(message.conn, registeredGo, spawnRequest.requestId);
		else
			_bundleService.LoadAsset(spawnRequest.assetName.ToBundlePrefabString(), go => FinishSpawn(message.conn, go as GameObject, spawnRequest.requestId));
	}

	private void FinishSpawn(NetworkConnection conn, GameObject registeredGo, int requestId)
	{
		GameObject spawnedGo = _container.InstantiatePrefab(registeredGo);
		// NetworkServer.Spawn replicates the instance to clients, where SpawnResponse later looks
		// it up by netId.
		NetworkServer.Spawn(spawnedGo);

        var nid = spawnedGo.GetComponent<NetworkIdentity>();

        // Only objects marked for local player authority are handed to the requesting connection.
        if (nid.localPlayerAuthority)
        {
            nid.AssignClientAuthority(conn);
        }

		spawnedIdentities.Add(nid);

		_netMessageService.ServerSendMessageToClient(conn, NetMessageType.SPAWN_RESPONSE, new SpawnResponseNetMessage(requestId, nid.netId));
	}


	private void SpawnResponse(BaseNetMessage message)
	{
		SpawnResponseNetMessage spawnResponse = message as SpawnResponseNetMessage;

		GameObject spawnedGo = ClientScene.FindLocalObject(spawnResponse.instanceId);

		// The client copy was created by the network layer rather than through the container, so
		// injection is applied here before the events and the callback run.
		_container.InjectGameObject(spawnedGo);

		BroadcastEvents(spawnedGo);

		netSpawnCallback[spawnResponse.requestId].Invoke(spawnedGo);
		netSpawnCallback.Remove(spawnResponse.requestId);
	}

	public void Destroy(GameObject goToDestroy)
	{
		if (ObjectUtil.IsNull(goToDestroy))
			return;
 
		NetworkIdentity nid = goToDestroy.GetComponent<NetworkIdentity>();

		// Only objects with a NetworkIdentity are sent to the server for destruction; others are
		// left alone by this method.
		if (nid != null)
			_netMessageService.ClientSendMessageToServer(NetMessageType.DESTROY_REQUEST,
				new DestroyRequestNetMessage(nid));
	}

	public void Destroy(GameObject goToDestroy, float time)
	{
		StartCoroutine(DestroyDelayed(goToDestroy, time));
	}

	private IEnumerator DestroyDelayed(GameObject go, float time)
	{
		yield return new WaitForSeconds(time);
		Destroy(go);
	}


	private void NetDestroy(NetworkMessage netmsg)
	{
		DestroyRequestNetMessage destroyMessage = netmsg.ReadMessage<DestroyRequestNetMessage>();

		if (ObjectUtil.IsNotNull(destroyMessage.identity))
		{
			// The server resolves the identity to its object by netId and destroys it with
			// NetworkServer.Destroy, which removes it from the clients too.
			GameObject goToDestroy = ClientScene.FindLocalObject(destroyMessage.identity.netId);
			if (ObjectUtil.IsNotNull(goToDestroy))
				NetworkServer.Destroy(goToDestroy);
		}
	}

	public void NetFinalize()
	{
		// If the Host destroy all the spawned objects
		_netMessageService.UnRegisterClientMessageHandler(networkMessageId);

		// The client handler is unregistered on every peer, but only the host destroys the objects
		// it spawned.
		if (!_netService.IsHost())
			return;

		for (int i = 0; i < spawnedIdentities.Count; i++)
		{
			if (ObjectUtil.IsNull(spawnedIdentities[i]))
				continue;
			NetworkServer.Destroy(spawnedIdentities[i].gameObject);
		}
		spawnedIdentities.Clear();
		spawnedIdentities = null;
    }

	public void OnExerciseEndInScene()
	{
		IsServiceReady = false;
	}
}
