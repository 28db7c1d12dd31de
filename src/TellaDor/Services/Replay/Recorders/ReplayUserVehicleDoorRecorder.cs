/*
 * Supplies, through RecordedTransforms, the transforms of every Door component under the object,
 * inactive ones included, to the ReplayMultipleTransformsRecorder base.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of the user vehicle's doors.
    /// </summary>
    public class ReplayUserVehicleDoorRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.USER_VEHICLE_DOORS_RECORDER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            return GetComponentsInChildren<Door>(true).Select(door => door.transform);
        }
    }
}
