// Stand-in for the vehicle physics package's VehicleBehaviour: a component that the vehicle it sits under calls each step.
using UnityEngine;

namespace VehiclePhysics
{
    public abstract class VehicleBehaviour : MonoBehaviour
    {
        public VehicleBase vehicle { get; internal set; }

        protected virtual void OnEnable()
        {
            OnEnableComponent();
            var owner = GetComponentInParent<VehicleBase>();
            if (owner != null) owner.Register(this);
        }

        protected virtual void OnDisable()
        {
            if (vehicle != null) vehicle.Unregister(this);
            OnDisableComponent();
        }

        public virtual void OnEnableComponent() { }
        public virtual void OnDisableComponent() { }

        public virtual void OnEnableVehicle() { }
        public virtual void OnDisableVehicle() { }
        public virtual void FixedUpdateVehicle() { }
        public virtual void UpdateVehicle() { }
        public virtual void UpdateAfterFixedUpdate() { }

        protected void DebugLogWarning(string message) => Debug.LogWarning(GetType().Name + ": " + message);
    }
}
