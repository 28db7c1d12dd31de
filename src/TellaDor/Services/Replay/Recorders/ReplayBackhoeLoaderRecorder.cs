using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehiclePhysics.Specialized;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of a backhoe loader's two arms: the joints of its front loader arm and of its back excavator arm, on a vehicle that has both.
    /// </summary>
    public class ReplayBackhoeLoaderRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.BACKHOE_LOADER_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            var front = GetComponentsInChildren<WheelLoaderControl>(true);
            var back = GetComponentsInChildren<ExcavatorControl>(true);
            if (front.Length == 0 || back.Length == 0) return Enumerable.Empty<Transform>();
            return front.SelectMany(arm => new[] { arm.boomJoint, arm.bucketJoint })
                .Concat(back.SelectMany(arm => new[] { arm.swingJoint, arm.boomJoint, arm.stickJoint, arm.bucketJoint }));
        }
    }
}
