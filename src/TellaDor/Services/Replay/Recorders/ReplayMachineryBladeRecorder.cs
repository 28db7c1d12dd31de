using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehiclePhysics.Specialized;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of a blade: the boom and bucket joints of the wheel loader control in front of the vehicle (as MachineryBlade finds it).
    /// </summary>
    public class ReplayMachineryBladeRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.MACHINE_BLADE_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            return GetComponentsInChildren<WheelLoaderControl>(true).Where(arm => arm.boomJoint != null && transform.InverseTransformPoint(arm.boomJoint.position).z >= 0f)
                .SelectMany(arm => new[] { arm.boomJoint, arm.bucketJoint });
        }
    }
}
