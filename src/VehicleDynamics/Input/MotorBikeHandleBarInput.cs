using System;
using Rewired;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The handlebar axis given each physics step to the motorcycle lean, which scales it with
    /// speed and writes the steer.
    /// </summary>
    [Serializable]
    public class MotorBikeHandleBarInput : VehicleComponentInput<MotorcycleLeanWorkarround>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int inputActionId = 28;

        public override void FixedUpdate()
        {
            if (component == null) return;
            component.SteerInput = inputService.GetAxis(inputActionId);
        }
    }
}
