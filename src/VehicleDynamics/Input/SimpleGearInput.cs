using System;
using Rewired;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The foot gear lever: one button shifts a gear up, the other a gear down.
    /// </summary>
    [Serializable]
    public class SimpleGearInput : VehicleComponentInput<IGearbox>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int gearUp;
        [ActionIdProperty(typeof(RewiredActions))]
        public int gearDown;

        public override void Update()
        {
            if (component == null) return;
            if (IsButtonDown(gearUp)) component.ShiftManualGear(1);
            else if (IsButtonDown(gearDown)) component.ShiftManualGear(-1);
        }
    }
}
