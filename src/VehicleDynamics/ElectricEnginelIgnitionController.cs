/*
 * Ignition controller for an electric drive that lets any number of callers hold a block on it.
 * Each resolved state is written to both the simulation ignition channel and the input key channel
 * of the data bus. SetVehicle must be called first, because it resolves the engine, creates the
 * blocker list and sets the threshold to half the engine's MinRpm. Adding or removing a blocker
 * recomputes IsBlocked, cuts or restores fuel flow and re-resolves Status. A key change does the
 * same and also checks engine speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class ElectricEnginelIgnitionController : IIgnitionControllerWithBlocker, IVehicleReliant
    {
        private VehiclePhysics.VehicleBase vehicleBase;
        private float rpmThreshold;
        private List<object> blockersList;
        public event Action<IgnitionState> OnStatusChanged;
        public IgnitionState Status { get; private set; }
        public IgnitionState KeyStatus { get; private set; }
        public bool IsBlocked { get; private set; }
        private IEngine engine;

        public void SetBlocked(bool isBlocked) {
        }

        public event KeyStatusChange OnKeyStatusChange;

        /// <summary>
        /// Blockers are compared with List.Contains, so adding the same object twice, or removing
        /// one that was never added, leaves the list unchanged. IsBlocked is true while at least
        /// one blocker remains.
        /// </summary>
        public void SetBlocked(object blocker, bool isBlocked) {
            if (isBlocked) {
                if (!blockersList.Contains(blocker)) blockersList.Add(blocker);
            } else {
                if (blockersList.Contains(blocker)) blockersList.Remove(blocker);
            }

            IsBlocked = blockersList.Count > 0;
            OnStatusChange();
        }

        public void SetKeyStatus(IgnitionState newStatus) {
            if (newStatus == KeyStatus) return;

            KeyStatus = newStatus;
            engine.BlockFuelFlow(IsBlocked);
            if (!IsBlocked) {
                Status = KeyStatus;
            } else {
                // When blocked, a key change with the engine above the threshold forces Off. For
                // example, MinRpm 800 gives a threshold of 400, so 500 rpm yields Off.
                if (engine.Rpm() > rpmThreshold) {
                    Status = IgnitionState.Off;
                } else if (KeyStatus == IgnitionState.Ignite) {
                    Status = IgnitionState.Drive;
                } else {
                    Status = KeyStatus;
                }
            }

            SetBus(Status);
        }

        /// <summary>
        /// Unlike SetKeyStatus, this path has no RPM check: blocking with the key at Ignite yields
        /// Drive, and any other key state passes through.
        /// </summary>
        private void OnStatusChange() {
            engine.BlockFuelFlow(IsBlocked);
            if (!IsBlocked) {
                Status = KeyStatus;
            } else {
                if (KeyStatus == IgnitionState.Ignite) {
                    Status = IgnitionState.Drive;
                } else {
                    Status = KeyStatus;
                }
            }

            SetBus(Status);
        }

        private void SetBus(IgnitionState newStatus) {
            vehicleBase.data.Set(Channel.Simulation, Simulation.IGNITION, (int)newStatus);
            vehicleBase.data.Set(Channel.Input, InputData.Key, (int)newStatus);
        }

        public void SetVehicle(Vehicle v) {
            vehicleBase = v.VehicleBase;
            engine = v.GetInteriorComponent<IEngine>();
            Assert.IsNotNull(engine);
            blockersList = new List<object>();
            IsBlocked = false;
            rpmThreshold = engine.MinRpm * 0.5f;
            KeyStatus = IgnitionState.Off;
            Status = KeyStatus;
            SetBus(KeyStatus);
        }
    }
}
