/*
 * Plain ignition controller that resolves Status from the key, a blocked flag and engine speed,
 * and writes it to the simulation ignition channel of the data bus. Listeners are notified only
 * when Status actually changes. SetVehicle must be called before anything else, since it resolves
 * the bus and engine and sets the threshold to half the engine's MinRpm.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using VehiclePhysics;


namespace VehicleDynamics {
    public class IgnitionController : IIgnitionController, IVehicleReliant, IInternalObjectReliant {

        private VehiclePhysics.VehicleBase vehicleBase;
        private float rpmThreshold;

        private IEngine engine;

        public IgnitionState Status { get; private set; }
        public IgnitionState KeyStatus { get; private set; }
        public bool IsBlocked { get; private set; }
        public event Action<IgnitionState> OnStatusChanged;


        public void SetBlocked(bool isBlocked) {
            if (IsBlocked == isBlocked) return;
            IsBlocked = isBlocked;
            // Fuel flow is cut or restored before the status is re-resolved, so the engine sees
            // the block within the same call.
            engine.BlockFuelFlow(IsBlocked);
            UpdateStatus();
        }

        public void SetKeyStatus(IgnitionState newKeyStatus) {
            if (KeyStatus == newKeyStatus) return;
            KeyStatus = newKeyStatus;
            UpdateStatus();
        }

        private void UpdateStatus() {
            IgnitionState previosStatus = Status;
            if (!IsBlocked) {
                Status = KeyStatus;
            } else {
                // A blocked engine still spinning above the threshold is forced Off. For example,
                // MinRpm 600 gives 300, so 400 rpm yields Off.
                if (engine.Rpm() > rpmThreshold) {
                    Status = IgnitionState.Off;
                } else if (KeyStatus == IgnitionState.Ignite) {
                    Status = IgnitionState.Drive;
                } else {
                    Status = KeyStatus;
                }
            }

            SetBus(Status);

            if (previosStatus != Status) OnStatusChanged?.Invoke(Status);
        }

        private void SetBus(IgnitionState newStatus) {
            vehicleBase.data.Set(Channel.Simulation, Simulation.IGNITION, (int)newStatus);
        }

        public void SetVehicle(Vehicle v) {
            
            vehicleBase = v.VehicleBase;
            engine = v.GetInteriorComponent<IEngine>();
            Assert.IsNotNull(engine);
            IsBlocked = false;
            rpmThreshold = engine.MinRpm * 0.5f;
            KeyStatus = IgnitionState.Off;
            Status = KeyStatus;
            SetBus(KeyStatus);
            // Reads the bus back right after writing Off, so Status matches the value the bus
            // holds.
            GetInternalObject();
        }

        public void GetInternalObject() {
            int status = vehicleBase.data.Get(Channel.Simulation, Simulation.IGNITION);
            Status = (IgnitionState)status;
        }
    }
}
