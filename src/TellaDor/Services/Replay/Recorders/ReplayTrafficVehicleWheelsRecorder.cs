using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of a traffic vehicle's wheels (its physics descriptor's wheel colliders).
    /// </summary>
    public class ReplayTrafficVehicleWheelsRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.TRAFFIC_WHEELS_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            var physics = GetComponentInChildren<JALTALORTrafficVehiclePhysicsDescriptor>(true);
            return physics == null ? Enumerable.Empty<Transform>() : physics.FrontWheels.Concat(physics.BackWheels).Where(wheel => wheel != null).Select(wheel => wheel.transform);
        }
    }
}
