using System;
using VehiclePhysics;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The steering wheel axis written to the steering slot of the vehicle data each physics step.
    /// </summary>
    [Serializable]
    public class SteeringWheelInput : AxisInput
    {
        public SteeringWheelInput()
        {
            inputActionId = 28;
            axisId = InputData.Steer;
        }
    }
}
