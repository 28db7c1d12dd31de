/*
 * Toggles heavy-load mode, setting the excavator's overall speed rate to 0.85 while active and
 * back to 1 when off, with itself as the rate's identity.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class HeavyLoadMode: IHeavyLoadMode, IVehicleReliant
    {
        #region ENUMS
        #endregion

        #region EVENTS
        #endregion

        #region PROPERTIES
        IExcavator excavator;
        #endregion

        #region PUBLIC_METHODS
        public void SetActive (bool _enable)
        {
            // Only a real change calls the excavator, so SetVehicle must have run before the first
            // enable.
            if (IsActive != _enable)
            {
                IsActive = _enable;
                float excavatorSpeed = IsActive ? 0.85f : 1f;
                excavator.SetOverallSpeedRate(this, excavatorSpeed);
            }
        }
        public void SetVehicle (Vehicle vehicle)
        {
            excavator = vehicle.GetInteriorComponent<IExcavator>();
        }
        #endregion

        #region PUBLIC_ACCESSORS
        public bool IsActive { get; private set; }
        #endregion
    }
}
