using System;
using Rewired;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The ripper's lift and tilt controls, reaching the ripper as an interior component.
    /// </summary>
    [Serializable]
    public class RipperInput : VehicleComponentInput<IRipper>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int liftId = 292;
        [ActionIdProperty(typeof(RewiredActions))]
        public int tiltId = 293;

        public override void Update()
        {
            if (component == null) return;
            component.SetLiftInput(inputService.GetAxis(liftId));
            component.SetTiltInput(inputService.GetAxis(tiltId));
        }
    }
}
