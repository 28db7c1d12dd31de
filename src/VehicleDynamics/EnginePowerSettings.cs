using System;

namespace VehicleDynamics
{
    /// <summary>
    /// The engine power scale of the vehicle: its lowest (regenerating) and highest power.
    /// </summary>
    [Serializable]
    public class EnginePowerSettings
    {
        public float minPower;
        public float maxPower;
    }
}
