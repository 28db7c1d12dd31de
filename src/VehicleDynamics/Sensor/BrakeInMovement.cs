/*
 * Combines the brake input from the vehicle data with the speed on each Sample; SetVehicle must be
 * called first.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// Whether the brake is applied while the vehicle moves.
    /// </summary>
    [Serializable]
    public class BrakeInMovement : ISensor, IVehicleReliant
    {
        /// <summary>
        /// Compared with the absolute speed in m/s, so braking while reversing counts too; at
        /// exactly minSpeed it does not.
        /// </summary>
        public float minSpeed = 0.5f;
        [HideInInspector] public bool brakeInMov;
        VehicleBase vehicle;

        public void SetVehicle(Vehicle vehicle)
        {
            this.vehicle = vehicle.VehicleBase;
        }

        public void Sample()
        {
            brakeInMov = vehicle.data.Get(Channel.Input, InputData.Brake) > 0 && Mathf.Abs(Utils.SpeedInMeterPerSecond(vehicle)) > minSpeed;
        }
    }
}
