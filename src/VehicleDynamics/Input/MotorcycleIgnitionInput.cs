using System;
using Rewired;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The motorbike's ignition switch and start button: switch off is Off, switch on is Drive,
    /// and the start button held with the switch on is Ignite. Sent to the ignition each physics
    /// step.
    /// </summary>
    [Serializable]
    public class MotorcycleIgnitionInput : VehicleComponentInput<IIgnitionController>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int ignitionSwitch = 30;
        [ActionIdProperty(typeof(RewiredActions))]
        public int startButton = 31;

        public override void FixedUpdate()
        {
            if (component == null) return;
            if (!IsButton(ignitionSwitch)) component.SetKeyStatus(IgnitionState.Off);
            else if (!IsButton(startButton)) component.SetKeyStatus(IgnitionState.Drive);
            else component.SetKeyStatus(IgnitionState.Ignite);
        }
    }
}
