using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// The body's pitch (x) and roll (z) in degrees, normalised over ±maxAngle, and the slope it
    /// stands on in percent (±60 at most).
    /// </summary>
    [Serializable]
    public class Rotation : ISensor, IVehiclePhysicsReliant
    {
        public float maxAngle = 15f;
        [HideInInspector] public Vector3 rotationRaw;
        [HideInInspector] public Vector3 rotationNormalized;
        [HideInInspector] public float slopePercentage;
        VehicleBase vehicle;

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
        }

        public void Sample()
        {
            Vector3 angles = vehicle.cachedTransform.eulerAngles;
            rotationRaw = new Vector3(Signed(angles.x), 0f, Signed(angles.z));
            rotationNormalized = new Vector3(Mathf.Clamp(rotationRaw.x / maxAngle, -1f, 1f), 0f, Mathf.Clamp(rotationRaw.z / maxAngle, -1f, 1f));
            slopePercentage = Mathf.Clamp(Mathf.Tan(-rotationRaw.x * Mathf.Deg2Rad) * 100f, -60f, 60f);
        }

        private static float Signed(float angle) => angle > 180f ? angle - 360f : angle;
    }
}
