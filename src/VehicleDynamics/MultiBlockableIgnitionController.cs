/*
 * Combines a key state with a set of blocking objects into the ignition state written to the
 * vehicle data bus, and blocks engine fuel flow while any blocker is held. SetVehicle must be
 * called first, since it finds the engine and creates the blocker list. While blocked, an Ignite
 * key is reported as Drive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace VehicleDynamics
{
    public class MultiBlockableIgnitionController : IIgnitionControllerWithBlocker, IIgnitionController, IVehicleReliant
    {

        private VehiclePhysics.VehicleBase vehicleBase;
        private float                      rpmThreshold;
        private List<object>               blockersList;
        private IEngine                    engine;
        public  event                      Action<IgnitionState> OnStatusChanged;

        /// <summary>
        /// Ignition Status
        /// </summary>
        public           IgnitionState Status    { get; private set; }
        public IgnitionState KeyStatus { get; private set; }
        public bool IsBlocked        { get; private set; }

        [Obsolete]
        public void SetBlocked(bool isBlocked)
        {
            
        }

        public event KeyStatusChange OnKeyStatusChange;

        public void SetBlocked(object blocker, bool isBlocked)
        {
            // The list acts as a set: adding a blocker already present, or removing one that is
            // absent, changes nothing.
            if (isBlocked) {
                if(!blockersList.Contains(blocker))
                    blockersList.Add(blocker);                
            }else {
                if(blockersList.Contains(blocker))
                    blockersList.Remove(blocker);
            }
            // IsBlocked flips only while the engine is not working; a change made while it runs
            // stays in the list and takes effect at a later call made with the engine stopped.
            if ((IsBlocked != (blockersList.Count > 0)) && !engine.IsWorking())
            {
                IsBlocked = blockersList.Count > 0;
                OnStatusChange();
            }
        }
        
        
        public void SetKeyStatus(IgnitionState newStatus)
        {
            // Repeating the current key state does nothing.
            if (newStatus != KeyStatus)
            {
                KeyStatus = newStatus;
                OnStatusChange();
            }
        }

        private void OnStatusChange()
        {
            engine.BlockFuelFlow(IsBlocked);
            if(!IsBlocked){
                Status = KeyStatus;
            }
            else{
                // Blocking prevents cranking by demoting Ignite to Drive; Off and Drive pass
                // through unchanged.
                if (KeyStatus == IgnitionState.Ignite)
                {
                    Status = IgnitionState.Drive;
                }
                else
                {
                    Status = KeyStatus;
                }
            }
            SetBus(Status);
        }

        private void SetBus(IgnitionState newStatus) => 
            vehicleBase.data.Set(VehiclePhysics.Channel.Input, VehiclePhysics.InputData.Key, (int)newStatus);

        public void SetVehicle(Vehicle v)
        {
            vehicleBase = v.VehicleBase;
            engine = v.GetInteriorComponent<IEngine>();
            Assert.IsNotNull(engine);
            IsBlocked = false;
            blockersList = new List<object>();
            rpmThreshold = engine.MinRpm * 0.5f;
            KeyStatus = IgnitionState.Off;
            Status = KeyStatus;
            SetBus(KeyStatus);
        }
    }
}
