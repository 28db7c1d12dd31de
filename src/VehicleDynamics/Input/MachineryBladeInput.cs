using System;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The blade's lift and tilt controls, reaching the blade as an interior component.
    /// </summary>
    [Serializable]
    public class MachineryBladeInput : VehicleComponentInput<IMachineryBlade>
    {
    }
}
