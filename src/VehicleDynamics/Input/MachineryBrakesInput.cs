using System;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The machine's brake pedal and parking brake, reaching the brakes as an interior component.
    /// </summary>
    [Serializable]
    public class MachineryBrakesInput : VehicleComponentInput<IVehicleBrakes>
    {
    }
}
