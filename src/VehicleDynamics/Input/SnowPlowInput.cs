using System;
using Rewired;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The snow plough's controls: the plough is reached as an interior component. The lift lever
    /// raises and lowers the blades, each blade's lever turns it, the floating switch lets them
    /// rest on the ground while held, and the salt spreader's switch and rate lever spread salt.
    /// </summary>
    [Serializable]
    public class SnowPlowInput : VehicleComponentInput<ISnowPlow>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int liftId = 650;
        [ActionIdProperty(typeof(RewiredActions))]
        public int leftTurnId = 651;
        [ActionIdProperty(typeof(RewiredActions))]
        public int rightTurnId = 652;
        [ActionIdProperty(typeof(RewiredActions))]
        public int floatingId = 653;
        [ActionIdProperty(typeof(RewiredActions))]
        public int saltSpreaderId = 654;
        [ActionIdProperty(typeof(RewiredActions))]
        public int saltRateId = 655;

        public override void Update()
        {
            if (component == null) return;
            component.SetLiftInput(inputService.GetAxis(liftId));
            component.SetTurnInput(inputService.GetAxis(leftTurnId), inputService.GetAxis(rightTurnId));
            component.SetFloatingMode(IsButton(floatingId));
            component.SaltSpreader.SetOn(IsButton(saltSpreaderId));
            component.SaltSpreader.SetSaltSpreaderInput(inputService.GetAxis(saltRateId));
        }
    }
}
