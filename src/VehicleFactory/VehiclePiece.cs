using System;
using TellaDor.Services;
using UnityEngine;

namespace VehicleFactory
{
    /// <summary>
    /// One prefab piece of a vehicle, loaded by entity name through the object creation service;
    /// each Get makes a new instance and returns the requested component of it.
    /// </summary>
    [Serializable]
    public class VehiclePiece
    {
        public enum InstantiateFrom
        {
            Entity,
            None
        }

        public string name;
        public string entityName;
        public InstantiateFrom instantiateFrom = InstantiateFrom.Entity;

        private IGameObjectCreationService creationService;
        private GameObject prefab;

        public bool IsLoaded => instantiateFrom == InstantiateFrom.None || prefab != null;

        public void Load(IGameObjectCreationService service, Action onLoaded)
        {
            creationService = service;
            if (instantiateFrom == InstantiateFrom.None)
            {
                onLoaded();
                return;
            }
            service.GetEntity(entityName, loaded =>
            {
                prefab = loaded;
                onLoaded();
            });
        }

        /// <summary>
        /// A new instance of the piece as T: the GameObject itself, or its component of type T
        /// (null when the piece is None or has no such component).
        /// </summary>
        public T Get<T>()
        {
            if (instantiateFrom == InstantiateFrom.None || prefab == null) return default(T);
            GameObject instance = creationService.Create(prefab);
            if (instance is T asT) return asT;
            return instance.GetComponent<T>();
        }

        public void Release()
        {
            prefab = null;
        }
    }
}
