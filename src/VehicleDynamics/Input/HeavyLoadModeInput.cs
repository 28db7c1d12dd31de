using System;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The heavy-load mode switch, reaching the mode as an interior component.
    /// </summary>
    [Serializable]
    public class HeavyLoadModeInput : VehicleComponentInput<IHeavyLoadMode>
    {
    }
}
