using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehiclePhysics.Specialized;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of a dumper's body (the dump body joint of its dumper control).
    /// </summary>
    public class ReplayDumperRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.DUMPER_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            return GetComponentsInChildren<DumperControl>(true).Select(dumper => dumper.dumpBodyJoint);
        }
    }
}
