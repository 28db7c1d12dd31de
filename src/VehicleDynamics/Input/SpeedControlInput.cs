using System;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The speed control (cruise control and limiter) module slot of the car set. The device it
    /// drives is not among the vehicle's components, so it reads nothing.
    /// </summary>
    [Serializable]
    public class SpeedControlInput : BaseInputModule
    {
    }
}
