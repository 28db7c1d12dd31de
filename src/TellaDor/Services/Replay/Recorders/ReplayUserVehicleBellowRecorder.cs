using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of the parts of an articulated vehicle's bellows (the children of its child "root", as VehicleBellowSync syncs them).
    /// </summary>
    public class ReplayUserVehicleBellowRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.USER_VEHICLE_BELLOWS_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            var root = GetComponent<BellowsDescriptor>() == null ? null : transform.FindChildByName("root");
            return root == null ? Enumerable.Empty<Transform>() : root.Cast<Transform>();
        }
    }
}
