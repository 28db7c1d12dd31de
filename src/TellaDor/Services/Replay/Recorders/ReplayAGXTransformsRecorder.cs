using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of the transforms of an AGX object whose several transforms are synced (the children of its AGXMultipleTransformsDescriptor).
    /// </summary>
    public class ReplayAGXTransformsRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.AGX_TRANSFORMS_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            var agx = GetComponentInChildren<AGXMultipleTransformsDescriptor>(true);
            return agx == null ? Enumerable.Empty<Transform>() : agx.transform.Cast<Transform>();
        }
    }
}
