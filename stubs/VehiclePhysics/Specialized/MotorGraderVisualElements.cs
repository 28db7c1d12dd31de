// Stand-in for the vehicle physics package's MotorGraderVisualElements: the motor grader's visual parts whose poses the grader reports.
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    /// <summary>
    /// The motor grader's visual parts whose poses the grader reports.
    /// </summary>
    public class MotorGraderVisualElements : MonoBehaviour
    {
        public Transform articulationBase;
        public Transform frontChassisBase;
        public Transform frontWheelLeftBase;
        public Transform frontWheelRightBase;
        public Transform bodyWheelsLeftBase;
        public Transform bodyWheelsRightBase;
        public Transform circleBase;
        public Transform structureBase;
        public Transform moldboardBase;
    }
}
