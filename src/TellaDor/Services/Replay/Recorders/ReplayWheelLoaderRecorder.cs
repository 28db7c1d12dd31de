using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehiclePhysics.Specialized;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of a wheel loader's arm: the boom, bucket and steering joints of its wheel loader controls.
    /// </summary>
    public class ReplayWheelLoaderRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.WHEEL_LOADER_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            return GetComponentsInChildren<WheelLoaderControl>(true).SelectMany(arm => new[] { arm.boomJoint, arm.bucketJoint, arm.steeringJoint });
        }
    }
}
