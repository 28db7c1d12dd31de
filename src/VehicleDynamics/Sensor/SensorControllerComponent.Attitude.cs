/*
 * Adds to SensorControllerComponent vectors for attitude and accelerations, with their scaled
 * variants.
 */
using UnityEngine;

namespace VehicleDynamics.Sensor
{
    public partial class SensorControllerComponent
    {
        Vector3 attitude;
        Vector3 attitudeNorm;
        Vector3 accelerations;
        Vector3 accelerationsG;
        Vector3 accelsNorm;
    }
}
