using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of the bones of a snow plough's blades.
    /// </summary>
    public class ReplaySnowplowBladesRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.SNOW_PLOW_BLADE;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            var plow = GetComponentInChildren<SnowPlowDescriptor>(true);
            return plow == null ? Enumerable.Empty<Transform>() : plow.snowPlowObjects.Select(blade => blade._bones);
        }
    }
}
