/*
 * Reads the acceleration through the stored VehicleBase on each Sample call, so SetVehiclePhysics
 * must come first. Both public vectors keep their last values between calls.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// The vehicle's local acceleration, in g and normalised for a motion platform (±accelMax
    /// saturates, lateral sign flipped).
    /// </summary>
    [Serializable]
    public class Accelerometer : ISensor, IVehiclePhysicsReliant
    {
        /// <summary>
        /// The acceleration that maps to ±1 on every platform axis; the default 9.8 is about one g.
        /// </summary>
        public float accelMax = 9.8f;
        [HideInInspector] public Vector3 localAcceleration;
        [HideInInspector] public Vector3 localAccelerationForPlatform;
        VehicleBase vehicle;

        /// <summary>
        /// Divides by 9.807 regardless of accelMax, so this stays in g even when accelMax is tuned.
        /// </summary>
        public Vector3 LocalAccelerationNormalized => localAcceleration / 9.807f;

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
        }

        public void Sample()
        {
            localAcceleration = vehicle.localAcceleration;
            // With accelMax 9.8, a lateral 4.9 gives x = -0.5, and a longitudinal 19.6 clamps z to
            // 1.
            localAccelerationForPlatform = new Vector3(
                Mathf.Clamp(-localAcceleration.x / accelMax, -1f, 1f),
                Mathf.Clamp(localAcceleration.y / accelMax, -1f, 1f),
                Mathf.Clamp(localAcceleration.z / accelMax, -1f, 1f));
        }
    }
}
