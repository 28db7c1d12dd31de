using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehiclePhysics.Specialized;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of an excavator's arm: the swing, boom, stick, bucket and sideshift joints of its excavator controls.
    /// </summary>
    public class ReplayExcavatorRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.EXCAVATOR_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            return GetComponentsInChildren<ExcavatorControl>(true).SelectMany(arm => new[] { arm.swingJoint, arm.boomJoint, arm.stickJoint, arm.bucketJoint, arm.sideshiftJoint });
        }
    }
}
