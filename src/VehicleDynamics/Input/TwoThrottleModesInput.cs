using System;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The machine's two throttle modes (pedal and hand lever).
    /// </summary>
    [Serializable]
    public class TwoThrottleModesInput : BaseInputModule
    {
    }
}
