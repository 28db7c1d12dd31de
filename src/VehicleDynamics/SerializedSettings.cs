using System;

namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle's stored tuning values, handed to the factories with the parsed settings.
    /// </summary>
    [Serializable]
    public class SerializedSettings
    {
    }
}
