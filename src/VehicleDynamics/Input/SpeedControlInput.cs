using System;
using Rewired;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The speed control (cruise control and limiter) buttons of the car set: the mode button
    /// steps through none, limiter and cruise control; set, resume and cancel, and up and down
    /// by a step of the target speed.
    /// </summary>
    [Serializable]
    public class SpeedControlInput : VehicleComponentInput<SpeedControlDevice>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int modeButton = 610;
        [ActionIdProperty(typeof(RewiredActions))]
        public int setButton = 611;
        [ActionIdProperty(typeof(RewiredActions))]
        public int resumeButton = 612;
        [ActionIdProperty(typeof(RewiredActions))]
        public int cancelButton = 613;
        [ActionIdProperty(typeof(RewiredActions))]
        public int increaseButton = 614;
        [ActionIdProperty(typeof(RewiredActions))]
        public int decreaseButton = 615;

        public override void Update()
        {
            if (component == null) return;
            if (IsButtonDown(modeButton)) component.SelectMode((SpeedControlDevice.Mode)(((int)component.CurrentMode + 1) % 3));
            if (IsButtonDown(setButton)) component.Set();
            if (IsButtonDown(resumeButton)) component.Resume();
            if (IsButtonDown(cancelButton)) component.Cancel();
            if (IsButtonDown(increaseButton)) component.ChangeTarget(1);
            if (IsButtonDown(decreaseButton)) component.ChangeTarget(-1);
        }
    }
}
