using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The simple AGX powertrain's limits.
    /// </summary>
    public interface IAGXSimplePowrTrainManager
    {
        float MaxSpeed { get; set; }
        Vector3 MaxAccelerationInfractionThreshold { get; }
        int MaxSpeedInfractionLimit { get; }
    }
}
