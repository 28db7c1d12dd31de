using System;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Creates entities from their prefabs (pooled, loaded from the bundles or spawned over the
    /// network) and tells who listens about each one created.
    /// </summary>
    public interface IGameObjectCreationService : ISceneService
    {
        event Action<GameObject> OnGameObjectCreation;
        event Action<GameObject> OnNetGameObjectCreation;
        event Action<GameObject> OnReplayGameObjectSpawn;

        bool IsEntityAvailable(string entityName);
        void LoadEntity(string entityName);
        void GetEntity(string entityName, Action<GameObject> onLoad);
        GameObject Create(string entityname);
        GameObject Create(GameObject prefab);
        void Spawn(GameObject prefab, Action<GameObject> onLoad);
        void SafeCreate(string entityName, Action<GameObject> onLoad);
        void Release(GameObject spawned);
        void NetCreate(GameObject prefab, Action<GameObject> onNetSpawn);
        void Destroy(GameObject goToDestroy);
        void Destroy(GameObject goToDestroy, float time);
    }
}
