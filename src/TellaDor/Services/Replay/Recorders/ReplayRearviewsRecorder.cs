using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of the vehicle's mirrors, as the driver adjusts them.
    /// </summary>
    public class ReplayRearviewsRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.REARVIEWS_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            return GetComponentsInChildren<RearviewDescriptor>(true).Select(mirror => mirror.transform);
        }
    }
}
