// Stand-in for the vehicle physics package's MotorGraderControl: the motor grader's hydraulics fed by data bus channel 3: each element moves at its rate within its limits.
using System;
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    /// <summary>
    /// The motor grader's hydraulics, fed by data bus channel 3 (values ×10000): slot 0
    /// articulation, 7 drawbar shift, 8 circle rotation, 9 moldboard tip, 10 moldboard side shift.
    /// Each step every element moves at its rate within its limits.
    /// </summary>
    public class MotorGraderControl : VehicleBehaviour
    {
        [Serializable]
        public class RotationElement
        {
            public float angle;
            public float minAngle = -30f;
            public float maxAngle = 30f;
            public float rate = 10f;

            public void Move(float input, float dt) => angle = Mathf.Clamp(angle + input * rate * dt, minAngle, maxAngle);
        }

        [Serializable]
        public class ShiftElement
        {
            public ShiftJoint joint;
            public float position;
            public float minPosition = -0.5f;
            public float maxPosition = 0.5f;
            public float rate = 0.2f;

            public void Move(float input, float dt) => position = Mathf.Clamp(position + input * rate * dt, minPosition, maxPosition);
        }

        /// <summary>
        /// A cylinder: its own transform and the anchor at its other end.
        /// </summary>
        public class ShiftJoint : MonoBehaviour
        {
            public Transform otherAnchor;
        }

        public RotationElement articulation = new RotationElement();
        public ShiftElement drawbarShift = new ShiftElement();
        public RotationElement circleRotation = new RotationElement { minAngle = -180f, maxAngle = 180f };
        public RotationElement moldboardTip = new RotationElement();
        public ShiftElement moldboardSideShift = new ShiftElement();

        public override void FixedUpdateVehicle()
        {
            float dt = Time.fixedDeltaTime;
            articulation.Move(Input(0), dt);
            drawbarShift.Move(Input(7), dt);
            circleRotation.Move(Input(8), dt);
            moldboardTip.Move(Input(9), dt);
            moldboardSideShift.Move(Input(10), dt);
        }

        private float Input(int slot) => vehicle.data.Get(3, slot) / 10000f;
    }
}
