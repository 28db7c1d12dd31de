using System;
using Rewired;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The two-position ignition key: first position on (Drive), both turned to start (Ignite),
    /// released to Off; the state goes to the vehicle's ignition each physics step.
    /// </summary>
    [Serializable]
    public class VehicleKeyInput : VehicleComponentInput<IIgnitionController>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int key1Button = 30;
        [ActionIdProperty(typeof(RewiredActions))]
        public int key2Button = 31;

        public override void FixedUpdate()
        {
            if (component == null) return;
            if (!IsButton(key1Button)) component.SetKeyStatus(IgnitionState.Off);
            else if (!IsButton(key2Button)) component.SetKeyStatus(IgnitionState.Drive);
            else component.SetKeyStatus(IgnitionState.Ignite);
        }
    }
}
