using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio
{
    /// <summary>
    /// Creates the vehicle's sound objects under a parent: each prefab is instantiated through the
    /// container, so its managers and FSM actions are injected. Returns whether every prefab was
    /// created.
    /// </summary>
    public class LogicVehicleSoundsFactory : IFactory<GameObject[], GameObject, bool>
    {
        private readonly DiContainer _container;

        public LogicVehicleSoundsFactory(DiContainer container)
        {
            _container = container;
        }

        public bool Create(GameObject[] prefabs, GameObject parent)
        {
            if (prefabs == null) return false;
            bool all = true;
            foreach (GameObject prefab in prefabs)
            {
                if (ObjectUtil.IsNull(prefab))
                {
                    all = false;
                    continue;
                }
                GameObject sound = _container.InstantiatePrefab(prefab, parent.transform);
                FsmInjector injector = sound.GetComponent<FsmInjector>();
                if (injector != null) injector.InjectFsmActions();
            }
            return all;
        }
    }
}
