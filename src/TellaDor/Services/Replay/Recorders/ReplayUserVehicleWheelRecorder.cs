using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehiclePhysics;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of the user vehicle's wheels (its wheel colliders).
    /// </summary>
    public class ReplayUserVehicleWheelRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.USER_VEHICLE_WHEELS_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            return GetComponentsInChildren<VPWheelCollider>(true).Select(wheel => wheel.transform);
        }
    }
}
