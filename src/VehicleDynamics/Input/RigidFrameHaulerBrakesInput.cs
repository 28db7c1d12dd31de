using System;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The haul truck's brake levers and switches, reaching its brakes as an interior component.
    /// </summary>
    [Serializable]
    public class RigidFrameHaulerBrakesInput : VehicleComponentInput<IRigidFrameHaulerBrakes>
    {
    }
}
