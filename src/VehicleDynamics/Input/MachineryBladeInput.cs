using System;
using Rewired;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The blade's lift and tilt controls, reaching the blade as an interior component.
    /// </summary>
    [Serializable]
    public class MachineryBladeInput : VehicleComponentInput<IMachineryBlade>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int liftId = 252;
        [ActionIdProperty(typeof(RewiredActions))]
        public int tiltId = 253;

        public override void Update()
        {
            if (component == null) return;
            component.SetLiftInput(inputService.GetAxis(liftId));
            component.SetTiltInput(inputService.GetAxis(tiltId));
        }
    }
}
