/*
 * Container component that wraps an IgnitionController and delegates every request and property to
 * it, re-raising its status events. Init creates the inner controller and subscribes,
 * InjectDependencies fetches the Vehicle, and InitWithDependencies hands the vehicle over. The
 * inner controller needs the vehicle before any request.
 */
using System;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics {
    public class IgnitionControllerComponent : BaseVehicleComponent, IIgnitionController, IVehicleReliant, IInternalObjectReliant {
        [SerializeField]
        private IgnitionController ignitionController;

        private Vehicle vehicle;

        public override void Init() {
            // Replaces any serialized instance, so values set on this field in the inspector are
            // not kept.
            ignitionController = new IgnitionController();
            ignitionController.OnStatusChanged += ForwardStatusChanged;
        }
        
        public override void InjectDependencies(IContainer container) {
            vehicle = container.GetVehicleComponent<Vehicle>();
        }

        public override void InitWithDependencies() {
            ignitionController.SetVehicle(vehicle);
        }

        public override void RefreshDependencies() {
            // Resyncs the inner controller's Status from the data bus.
            this.GetInternalObject();
        }

        public event Action<IgnitionState> OnStatusChanged;
        public IgnitionState Status => ignitionController.Status;
        public IgnitionState KeyStatus => ignitionController.KeyStatus;
        public bool IsBlocked => ignitionController.IsBlocked;

        public void SetKeyStatus(IgnitionState newStatus) {
            ignitionController.SetKeyStatus(newStatus);
        }

        public void SetBlocked(bool isBlocked) {
            ignitionController.SetBlocked(isBlocked);
        }

        public void SetVehicle(Vehicle vehicle) {
            ignitionController.SetVehicle(vehicle);
        }

        public void GetInternalObject() {
            ignitionController.GetInternalObject();
        }

        private void ForwardStatusChanged(IgnitionState status) {
            OnStatusChanged?.Invoke(status);
        }

        public override void Shutdown() {
            // Unsubscribes so the inner controller keeps no reference to this component after
            // shutdown.
            if (ignitionController != null) {
                ignitionController.OnStatusChanged -= ForwardStatusChanged;
            }
        }
    }
}
