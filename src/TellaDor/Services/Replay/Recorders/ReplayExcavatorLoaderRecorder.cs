using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehiclePhysics.Specialized;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of a face shovel's arm: the swing, boom, arm and bucket joints of its excavator loader controls.
    /// </summary>
    public class ReplayExcavatorLoaderRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.EXCAVATOR_LOADER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            return GetComponentsInChildren<ExcavatorLoaderControl>(true).SelectMany(arm => new[] { arm.swingJoint, arm.boomJoint, arm.armJoint, arm.rearBucketJoint, arm.frontBucketJoint });
        }
    }
}
