using System;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// A trailer's brakes, driven by the same brake and handbrake axes as the towing vehicle's.
    /// </summary>
    [Serializable]
    public class TrailerBrakesInput : BrakesInput
    {
    }
}
