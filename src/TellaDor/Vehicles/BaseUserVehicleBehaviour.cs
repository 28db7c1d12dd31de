using UnityEngine;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// A behaviour of the user vehicle: set up with the vehicle's components once it is assembled,
    /// updated every frame, told when a spawn starts and ends, disposed with the vehicle.
    /// </summary>
    public abstract class BaseUserVehicleBehaviour : MonoBehaviour
    {
        public virtual void InitWithDependencies(IContainer container) { }
        public virtual void OnUpdate() { }
        public virtual void StartSpawn() { }
        public virtual void EndSpawn() { }
        public virtual void Dispose() { }

        private void Update()
        {
            OnUpdate();
        }
    }
}
