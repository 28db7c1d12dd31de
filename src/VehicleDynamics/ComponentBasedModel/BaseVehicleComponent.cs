using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// A vehicle part run by its container: Init, InjectDependencies, InitWithDependencies and
    /// RefreshDependencies once, OnUpdate and OnFixedUpdate each frame, OnStartSpawn and
    /// OnFinishSpawn around a respawn, Shutdown at the end.
    /// </summary>
    public abstract class BaseVehicleComponent : MonoBehaviour
    {
        public virtual void Init() { }
        public virtual void InjectDependencies(IContainer container) { }
        public virtual void InitWithDependencies() { }
        public virtual void RefreshDependencies() { }
        public virtual void OnUpdate() { }
        public virtual void OnFixedUpdate() { }
        public virtual void OnStartSpawn() { }
        public virtual void OnFinishSpawn() { }
        public virtual void Shutdown() { }

        /// <summary>
        /// The component itself when it is a T; overridden by components that hand out another
        /// object.
        /// </summary>
        public virtual T GetVehicleComponent<T>() where T : class
        {
            return this as T;
        }
    }
}
