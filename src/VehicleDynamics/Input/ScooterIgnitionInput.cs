using System;
using Rewired;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The scooter's ignition: as the motorbike's, but the start button only starts while a brake
    /// lever is held.
    /// </summary>
    [Serializable]
    public class ScooterIgnitionInput : MotorcycleIgnitionInput
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int brakeLeverAxis = 0;

        public override void FixedUpdate()
        {
            if (component == null) return;
            if (!IsButton(ignitionSwitch)) component.SetKeyStatus(IgnitionState.Off);
            else if (!IsButton(startButton) || inputService.GetAxis(brakeLeverAxis) <= 0f) component.SetKeyStatus(IgnitionState.Drive);
            else component.SetKeyStatus(IgnitionState.Ignite);
        }
    }
}
