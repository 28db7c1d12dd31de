using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// Distance run since the vehicle was set, in either direction; the recorder keeps it in km.
    /// </summary>
    [Serializable]
    public class Odometer : ISensor, IVehiclePhysicsReliant
    {
        [HideInInspector] public float meters;
        [HideInInspector] public float kilometers;
        [HideInInspector] public float distanceRecorder;
        VehicleBase vehicle;

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
            meters = 0f;
            kilometers = 0f;
            distanceRecorder = 0f;
        }

        public void Sample()
        {
            meters += Mathf.Abs(Utils.SpeedInMeterPerSecond(vehicle)) * Time.fixedDeltaTime;
            kilometers = meters / 1000f;
            distanceRecorder = kilometers;
        }
    }
}
