using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of the camera pivots of the vehicle's camera pivot piece (they sway on their joint).
    /// </summary>
    public class ReplayCameraPivotRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.CAMERA_PIVOT_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            return GetComponentsInChildren<CameraPivotDescritor>(true).Select(pivot => pivot.transform);
        }
    }
}
