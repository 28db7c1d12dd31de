using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehiclePhysics.Specialized;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the poses of a motor grader's moving parts (its visual elements: articulation, chassis, wheels, circle, structure and moldboard).
    /// </summary>
    public class ReplayMotograderRecorder : ReplayMultipleTransformsRecorder
    {
        public override RecorderID ID => RecorderID.MOTORGRADER;

        protected override IEnumerable<Transform> RecordedTransforms()
        {
            var grader = GetComponentInChildren<MotorGraderVisualElements>(true);
            if (grader == null) return Enumerable.Empty<Transform>();
            return new[] { grader.articulationBase, grader.frontChassisBase, grader.frontWheelLeftBase, grader.frontWheelRightBase,
                grader.bodyWheelsLeftBase, grader.bodyWheelsRightBase, grader.circleBase, grader.structureBase, grader.moldboardBase };
        }
    }
}
