/*
 * Turns the vehicle's speed into absolute m/s, km/h, a ratio of maximum speed, a running mean
 * taken only while the vehicle is not off, and a local-frame velocity. SetVehiclePhysics must run
 * before Sample to cache the rigidbody and maximum speed and to create a fresh mean.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    [Serializable]
    public partial class Speedometer : ISensor, IVehiclePhysicsReliant
    {
        [Header("These settings will be ignore if they could be gotten from vehicle")]
        public float defaultMaxSpeedKmH = 50;
        VehicleBase vehicle;
        [HideInInspector] public float speed = 0;
        [HideInInspector] public float meanSpeed = 0;
        [HideInInspector] public float speedKmPerHour = 0;
        [HideInInspector] public float meanSpeedKmPerHour = 0;
        [HideInInspector] public float speedNormalized = 0;
        float maxSpeed = 140 / 3.6f;
        TinyMean mean;
        Rigidbody rb;
        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
            rb = vehiclebase.cachedRigidbody;
            // The maximum arrives in km/h and is stored in m/s to match speed, so 140 becomes
            // about 38.9.
            maxSpeed = Utils.MaxSpeedInKmPerHour(vehicle, defaultMaxSpeedKmH) / 3.6f; ;
            mean = new TinyMean();
        }


        public void Sample()
        {
            speed = Mathf.Abs(Utils.SpeedInMeterPerSecond(vehicle));
            // While off, the mean keeps its last value instead of absorbing zero samples.
            if (!Utils.IsOff(vehicle))
            {
                mean.Add(speed);
                meanSpeed = mean.Mean;
            }

            speedKmPerHour = speed * 3.6f;
            meanSpeedKmPerHour = meanSpeed * 3.6f;
            speedNormalized = speed / maxSpeed;
            localVelocity = vehicle.transform.InverseTransformDirection(rb.velocity);
        }
    }
}
