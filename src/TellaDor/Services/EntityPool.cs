using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
namespace TellaDor.Services {
  /// <summary>
  /// Class managing both Instances and Prefabs, as shared resources in the simulatior
  /// Instance poolers do not support streaming instantiation requests. In case of needing a new instance while low in stock, a instance loading requests is iniciated.
  /// </summary>
  public class EntityPool : IAbstractEntityPool<GameObject> {
    /// <summary>
    /// Instance responsible for loading instances and prefabs
    /// </summary>
    EntityFactory entityFactory;
    /// <summary>
    /// Instance holding on reserve loaded instances
    /// </summary>
    GameObjectPool gameObjectPool;

    /// <summary>
    /// Callbacks waiting for an asset still being loaded, keyed by entity name.
    /// </summary>
    Dictionary<string, List<Action<GameObject>>> onLoadCallbacks;
    public EntityPool(IBundleService bundleService, DiContainer container) {
      this.entityFactory = EntityFactory.Create(bundleService, container);
      this.gameObjectPool = GameObjectPool.Create();
      this.onLoadCallbacks = new Dictionary<string, List<Action<GameObject>>>();
    }
    public bool HasObject(string entityName) {
      // True if a pooled instance is free or the factory already has the asset, so GetObject can
      // return at once.
      return this.gameObjectPool.IsAnyAvaliable(entityName) || this.entityFactory.IsLoaded(entityName);
    }

    public void LoadEntity(string entityName, Action<GameObject> onLoad) {
      this.entityFactory.LoadAsset(entityName, onLoad);
    }

    /// <summary>
    /// Synchronously gets an object instance
    /// </summary>
    public GameObject GetObject(string name) {
      // When the pool has no free instance a new one is created first, so Get always finds one.
      if (!this.gameObjectPool.IsAnyAvaliable(name)) {
        this.gameObjectPool.Add(name, this.entityFactory.CreateInstance(name));
      }
      return this.gameObjectPool.Get(name);
    }

    /// <summary>
    /// Synchronously gets an object instance
    /// </summary>
    public GameObject GetObject(GameObject prefab) {
      if (!this.gameObjectPool.IsAnyAvaliable(prefab.name)) {
        this.gameObjectPool.Add(prefab.name, this.entityFactory.CreateInstance(prefab));
      }
      return this.gameObjectPool.Get(prefab.name);
    }

    public void Destroy() {
      this.onLoadCallbacks.Clear();
      gameObjectPool.Destroy();
    }

    /// <summary>
    /// Asynchronously gets an object instance
    /// </summary>
    public void GetObject(string name, Action<GameObject> onLoad) {
      if (HasObject(name))
        onLoad(GetObject(name));
      else {
        // Several requests for the same name share one list; all of them are invoked when the
        // asset arrives.
        if (!this.onLoadCallbacks.ContainsKey(name))
          this.onLoadCallbacks.Add(name, new List<Action<GameObject>>());
        this.onLoadCallbacks[name].Add(onLoad);

        this.entityFactory.LoadAsset(name, OnObjectLoadedInFactory);
      }
    }

    /// <summary>
    /// Asynchronously gets an object instance
    /// </summary>
    public void GetObject(GameObject prefab, Action<GameObject> onLoad) {
      onLoad(this.GetObject(prefab));
    }

    /// <summary>
    /// Asynchronously gets a prefab
    /// </summary>
    public void GetPrefab(string name, Action<GameObject> onLoad) {
      this.entityFactory.GetAsset(name, onLoad);
    }

    private void OnObjectLoadedInFactory(GameObject loadedObject) {
      // The loaded object is added under its name, and each waiting callback then takes an
      // instance through GetObject, which creates more when the pool runs out.
      gameObjectPool.Add(loadedObject.name, loadedObject);
      List<Action<GameObject>> callbacks;
      if (!this.onLoadCallbacks.TryGetValue(loadedObject.name, out callbacks))
        return;
      this.onLoadCallbacks.Remove(loadedObject.name);
      for (int i = 0; i < callbacks.Count; i++) {
        callbacks[i].Invoke(this.GetObject(loadedObject.name));
      }
    }

    /// <summary>
    /// Reuses an already instantiated pooled object
    /// </summary>
    public void ReleaseObject(GameObject obj) {
      gameObjectPool.Release(obj);
    }
  }
}
