/*
 * Caches prefabs loaded from the bundle service by name and instantiates them through the Zenject
 * container. Create builds a root GameObject, adds this component and initializes its
 * dictionaries, so the other methods depend on Create having run first. Loading is asynchronous.
 * LoadAsset records callbacks per name and sends only one bundle request per name. OnAssetLoaded
 * caches the asset and then runs every waiting callback. GetAsset answers at once from the cache,
 * or falls back to that queued load.
 */
using TellaDor.Services.SceneryService;
using UnityEngine;
using Zenject;
using TellaDor.Exceptions;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Entity factory.
/// </summary>
public class EntityFactory : MonoBehaviour, IAbstractEntityFactory
{
    private IBundleService bundleService;
    /// <summary>
    /// Keyed by GameObject.name; lookups by entity name and by prefab.name share this single map.
    /// </summary>
    private Dictionary<string, GameObject> entitiesCache;
    /// <summary>
    /// Pending callbacks per asset name; a key being present means a bundle request for that name
    /// is already in flight.
    /// </summary>
    private Dictionary<string, List<Action<GameObject>>> onLoadCallbacks;
    private Transform entityFactoryRoot;
    private readonly string logTag = typeof(EntityFactory).ToString();
    private DiContainer container;


    public string ServiceName => "IAbstractEntityFactory";

    public bool IsServiceReady { get; private set; }

	/// <summary>
	/// Create a instance in the scene of this singleton.
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="bundleService">Bundle service.</param>
	public static EntityFactory Create(IBundleService bundleService, DiContainer container)
    {
        Transform root = new GameObject("Entity Factory").transform;
        root.transform.position = Vector3.zero;
        var entityFactory = root.gameObject.AddComponent<EntityFactory>();
        entityFactory.Initialize(bundleService, container);
        return entityFactory;
    }

    private void Initialize(IBundleService bundleService, DiContainer container)
    {
        this.bundleService = bundleService;
        this.container = container;
        onLoadCallbacks = new Dictionary<string, List<Action<GameObject>>>();
        entityFactoryRoot = gameObject.transform;
        entitiesCache = new Dictionary<string, GameObject>();
    }

    /// <summary>
    /// Creates a instance of a prefab in the Entity Cache with this entityName
    /// </summary>
    public GameObject CreateInstance(string entityName)
    {
        if (entitiesCache.ContainsKey(entityName))
        {
            // Every call returns a new instance; the cached prefab itself is not placed in the
            // scene by this method.
            return container.InstantiatePrefab(entitiesCache[entityName]);
        }
        // An unknown name is an error, not a trigger to load, so callers must load the asset
        // first, for example through GetAsset or IsLoaded.
        throw new JALTALORException(JALTALORExceptionType.EXERCISE_INIT_ERROR, 1, "Prefab " + entityName + " not found in Entities cache");
    }

    public GameObject CreateInstance(GameObject prefab)
    {
        // Unlike the string overload, an uncached prefab is added to the cache on the fly, under
        // its own name.
        if (!entitiesCache.ContainsKey(prefab.name))
            AddAssetToCache(prefab);
        return container.InstantiatePrefab(entitiesCache[prefab.name]);
    }

	/// <summary>
	/// Gets the asset.
	/// </summary>
	/// <param name="assetName">Asset name.</param>
	/// <param name="onLoad">On load.</param>
	public void GetAsset(string assetName, Action<GameObject> onLoad)
    {
        if (entitiesCache.ContainsKey(assetName))
            onLoad(entitiesCache[assetName]);
        else
            LoadAsset(assetName, onLoad);
    }

    public void LoadAsset(string entityName, Action<GameObject> onLoad)
    {
        // A second request for the same name while the first is still loading only queues the
        // callback, so the bundle is asked once per name.
        if (onLoadCallbacks.ContainsKey(entityName))
        {
            onLoadCallbacks[entityName].Add(onLoad);
        }
        else
        {
            onLoadCallbacks.Add(entityName, new List<Action<GameObject>>());
            onLoadCallbacks[entityName].Add(onLoad);
            // Callbacks are matched back by asset.name in OnAssetLoaded, so they only fire if the
            // loaded asset's name equals entityName.
            bundleService.LoadAsset(entityName.ToBundlePrefabString(), OnAssetLoaded);
        }
    }

    private void OnAssetLoaded(UnityEngine.Object asset)
    {
        AddAssetToCache(asset);

        if (onLoadCallbacks.ContainsKey(asset.name))
        {
            foreach (var callback in onLoadCallbacks[asset.name])
            {
                callback((GameObject)asset);
            }

            // The list is removed after all callbacks have run, so a later LoadAsset for the same
            // name starts a new bundle request.
            onLoadCallbacks.Remove(asset.name);
        }
    }

    public bool IsLoaded(string entityName)
    {
        bool isLoaded = entitiesCache.ContainsKey(entityName);
        // A miss both returns false and starts a background load with an empty callback, so
        // repeated polling turns true once the bundle has answered.
        if (!isLoaded)
            LoadAsset(entityName, o => {});
        return isLoaded;
    }

    /// <summary>
    /// Adds an instance to the entities cache
    /// </summary>
    private void AddAssetToCache(UnityEngine.Object asset)
    {
        GameObject go = asset as GameObject;

        // Existing entries are not replaced: the first prefab stored under a name is kept and the
        // later one is only logged.
        if (go!=null && entitiesCache!=null && !entitiesCache.ContainsKey(go.name))
        {
            entitiesCache.Add(go.name,go);
        }
        else
        {
            PrintAssetAlreadyInCache(go.name, go);
        }
    }

    private void PrintAssetAlreadyInCache(string key, GameObject go)
    {
        var goInList = entitiesCache[key];
        string msg = string.Format("{0} is already in the EntityFactory Cache with {1} value. {2} was intendeed to add. Please check in Exercise Entity Definition", key, goInList, go.ToString());
        // The first warning passes the cached object as context, so selecting the log entry in the
        // Unity console highlights it.
        Debug.LogWarning(msg, goInList);
        Debug.LogWarning(logTag + msg);
    }

    public List<string> GetCache()
    {
        // ToList builds a new list, so later cache changes do not alter the returned names.
        return entitiesCache.Keys.ToList();
    }
}
