/*
 * Component ignition that resolves Status from a key request, the blocked flag and engine speed.
 * InjectDependencies must run first, because it fetches the engine and sets the threshold to half
 * its MinRpm.
 */
using System;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics {
    public class GenericIgnition :BaseVehicleComponent, IIgnitionController{
        public IgnitionState Status { get; private set; }
        public IgnitionState KeyStatus { get; private set; }
        public event Action<IgnitionState> OnStatusChanged;
        
        private float _rpmThreshold;
        private float rpmThreshold;
        private IEngine _engine;
        public override void InjectDependencies(IContainer container) {
            _engine = container.GetVehicleComponent<IEngine>();
            rpmThreshold = _engine.MinRpm * 0.5f;
        }
        
        public void SetKeyStatus(IgnitionState newStatus) {
            
            if (newStatus == KeyStatus) return;

            KeyStatus = newStatus;
            if (!IsBlocked) {
                Status = KeyStatus;
            } else {
                // While blocked, an engine above the threshold forces Off and an Ignite key yields
                // Drive; otherwise the key passes through.
                if (_engine.Rpm() > rpmThreshold) {
                    Status = IgnitionState.Off;
                } else if (KeyStatus == IgnitionState.Ignite) {
                    Status = IgnitionState.Drive;
                } else {
                    Status = KeyStatus;
                }
            }

            // Listeners receive KeyStatus rather than the resolved Status, and are called on every
            // accepted key change.
            OnStatusChanged?.Invoke(KeyStatus);
        }

        public override void OnStartSpawn() {
            Status = IgnitionState.Off;
            KeyStatus = IgnitionState.Off;
            OnStatusChanged?.Invoke(KeyStatus);
        }

        public bool IsBlocked { get; private set; }
        
        public void SetBlocked(bool isBlocked) {
            // Only stores the flag; Status is not recomputed until the next key change.
            IsBlocked = isBlocked;
        }
    }
}
