using System;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The snow plough's controls: the plough is reached as an interior component.
    /// </summary>
    [Serializable]
    public class SnowPlowInput : VehicleComponentInput<ISnowPlow>
    {
    }
}
