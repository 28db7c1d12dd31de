/*
 * Adds to Speedometer a local velocity vector, hidden from the Unity inspector.
 */
using UnityEngine;

namespace VehicleDynamics.Sensor
{
    public partial class Speedometer
    {
        [HideInInspector] public Vector3 localVelocity;
    }
}
