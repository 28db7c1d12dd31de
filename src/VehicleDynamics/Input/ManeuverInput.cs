using System;
using Rewired;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The push axis (-1..1) for walking the motorbike, given to the maneuver each physics step.
    /// </summary>
    [Serializable]
    public class ManeuverInput : VehicleComponentInput<IManeuver>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int inputActionId;

        public override void FixedUpdate()
        {
            if (component == null) return;
            component.SetInput(inputService.GetAxis(inputActionId));
        }
    }
}
