using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehiclePhysics.Specialized;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of a ripper: the boom and bucket joints of the wheel loader control behind the vehicle (as Ripper finds it).
    /// </summary>
    public class ReplayRipperRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.RIPPER_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            return GetComponentsInChildren<WheelLoaderControl>(true).Where(arm => arm.boomJoint != null && transform.InverseTransformPoint(arm.boomJoint.position).z < 0f)
                .SelectMany(arm => new[] { arm.boomJoint, arm.bucketJoint });
        }
    }
}
