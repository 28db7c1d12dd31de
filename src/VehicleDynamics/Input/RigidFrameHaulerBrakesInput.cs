using System;
using Rewired;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The haul truck's brake levers and switches, reaching its brakes as an interior component:
    /// the service brake pedal, the retarder lever, and the parking and load-dump brake switches
    /// (on while held).
    /// </summary>
    [Serializable]
    public class RigidFrameHaulerBrakesInput : VehicleComponentInput<IRigidFrameHaulerBrakes>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int serviceBrakeId = 0;
        [ActionIdProperty(typeof(RewiredActions))]
        public int retarderId = 1;
        [ActionIdProperty(typeof(RewiredActions))]
        public int parkingBrakeId = 498;
        [ActionIdProperty(typeof(RewiredActions))]
        public int loadDumpBrakeId = 499;

        public override void FixedUpdate()
        {
            if (component == null) return;
            component.SetServiceBrake(inputService.GetAxis(serviceBrakeId));
            component.SetRetarderBrake(inputService.GetAxis(retarderId));
            component.SetParkingBrake(IsButton(parkingBrakeId));
            component.SetLoadDumpBrake(IsButton(loadDumpBrakeId));
        }
    }
}
