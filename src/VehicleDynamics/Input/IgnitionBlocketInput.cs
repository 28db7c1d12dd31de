using System;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// A switch that blocks the ignition, reaching it as an interior component.
    /// </summary>
    [Serializable]
    public class IgnitionBlocketInput : VehicleComponentInput<IIgnitionControllerWithBlocker>
    {
    }
}
