using System;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The ripper's lift and tilt controls, reaching the ripper as an interior component.
    /// </summary>
    [Serializable]
    public class RipperInput : VehicleComponentInput<IRipper>
    {
    }
}
