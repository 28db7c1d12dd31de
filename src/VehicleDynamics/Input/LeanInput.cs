using System;
using Rewired;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The rider's lean axis given to the motorcycle lean each physics step.
    /// </summary>
    [Serializable]
    public class LeanInput : VehicleComponentInput<IMotorcycleLean>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int inputActionId;

        public override void FixedUpdate()
        {
            if (component == null) return;
            component.LeanInput = inputService.GetAxis(inputActionId);
        }
    }
}
