using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of the graphic wheels of the wheels pivot descriptors under the object (not its own, which the wheels pivot recorder records).
    /// </summary>
    public class ReplayMultipleWheelsPivotRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.MULTIPLE_WHEEL_PIVOT_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            return GetComponentsInChildren<WheelsPivotDescriptor>(true).Where(wheels => wheels.gameObject != gameObject)
                .SelectMany(wheels => wheels.FrontWheels.Concat(wheels.BackWheels));
        }
    }
}
