using System;
using VehiclePhysics;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The throttle pedal axis written to the throttle slot of the vehicle data each physics step.
    /// </summary>
    [Serializable]
    public class ThrotleInput : AxisInput
    {
        public ThrotleInput()
        {
            inputActionId = 26;
            axisId = InputData.Throttle;
        }
    }
}
