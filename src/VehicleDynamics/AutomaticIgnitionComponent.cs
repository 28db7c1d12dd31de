/*
 * Drives a vehicle's ignition from key requests and a blocked flag, and mirrors the result into
 * the data bus under Simulation.IGNITION. The container calls InjectDependencies to fetch the
 * Vehicle and then InitWithDependencies to resolve the bus and gearbox and reset to Off. Both must
 * run before any key or block request. A request to Ignite is accepted only while the automatic
 * gearbox is in P. GetInternalObject reads the bus back into Status, so a value written to the bus
 * from outside appears after a refresh.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class AutomaticIgnitionComponent : VehicleDynamics.ComponentBasedModel.BaseVehicleComponent, IIgnitionController, IInternalObjectReliant
    {
        private Vehicle vehicle;
        private VehiclePhysics.VehicleBase _vehicleBase;
        private float rpmThreshold;
        private IGearbox _gearbox;
        public IgnitionState Status { get; private set; }
        public IgnitionState KeyStatus { get; private set; }
        public bool IsBlocked { get; private set; }

        public event Action<IgnitionState> OnStatusChanged;

        public override void Init()
        {
        }

        public override void InjectDependencies(VehicleDynamics.ComponentBasedModel.IContainer container)
        {
            vehicle = container.GetVehicleComponent<Vehicle>();
        }

        public override void InitWithDependencies()
        {
            _vehicleBase = vehicle.VehicleBase;
            _gearbox = vehicle.GetInteriorComponent<IGearbox>();
            UnityEngine.Assertions.Assert.IsNotNull(_gearbox);

            IsBlocked = false;
            KeyStatus = IgnitionState.Off;
            Status = KeyStatus;

            // Writes Off and then reads the bus back, so Status holds whatever value the bus keeps
            // after the write.
            SetBus(KeyStatus);
            GetInternalObject();
        }

        public override void RefreshDependencies()
        {
            this.GetInternalObject();
        }

        public void SetKeyStatus(IgnitionState newKeyStatus)
        {
            if (KeyStatus == newKeyStatus) return;

            // When starting is refused outside Park, KeyStatus keeps its old value, so a later
            // retry with the same request is not skipped by the equality check above.
            if (newKeyStatus == IgnitionState.Ignite && _gearbox.GetAutomaticMode() != GearboxAutomaticGear.P) return;

            KeyStatus = newKeyStatus;
            UpdateStatus();
        }

        public void SetBlocked(bool isBlocked)
        {
            if (IsBlocked == isBlocked) return;
            IsBlocked = isBlocked;
            UpdateStatus();
        }

        private void UpdateStatus()
        {
            IgnitionState previosStatus = Status;
            // While blocked, Status, the bus and listeners are left untouched. The new KeyStatus
            // takes effect only on a later call made while unblocked.
            if (IsBlocked)
            {
                return;
            }
            else
            {
                Status = KeyStatus;
            }

            SetBus(Status);

            if (previosStatus != Status) OnStatusChanged?.Invoke(Status);
        }

        private void SetBus(IgnitionState newStatus)
        {
            _vehicleBase.data.Set(Channel.Simulation, Simulation.IGNITION, (int)newStatus);
        }

        public void GetInternalObject()
        {
            int status = _vehicleBase.data.Get(Channel.Simulation, Simulation.IGNITION);
            Status = (IgnitionState)status;
        }

        public override void Shutdown()
        {
        }
    }
}
