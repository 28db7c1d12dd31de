using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of the vehicle's loading ramp (the transform that its ramp control moves).
    /// </summary>
    public class ReplayRampRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.RAMP_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            return GetComponentsInChildren<RampCollider>(true).Select(ramp => ramp.RampTransform);
        }
    }
}
