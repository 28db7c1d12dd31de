using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of the graphic wheels of the object's wheels pivot descriptor.
    /// </summary>
    public class ReplayWheelsPivotRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.WHEEL_PIVOT_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            var wheels = GetComponent<WheelsPivotDescriptor>();
            return wheels == null ? Enumerable.Empty<Transform>() : wheels.FrontWheels.Concat(wheels.BackWheels);
        }
    }
}
