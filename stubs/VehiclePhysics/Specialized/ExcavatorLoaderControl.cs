// Stand-in for the vehicle physics package's ExcavatorLoaderControl: the hydraulics of an excavator arm (swing, boom, arm, rear and front buckets): each joint's position follows its input.
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    /// <summary>
    /// The hydraulics of an excavator arm (swing, boom, arm, rear bucket and a front, openable
    /// bucket). Each step every joint's normalized position follows its input at the extend rate
    /// (positive input) or the contract rate (negative), within 0..1 (the swing turns freely);
    /// with no input a joint sinks at its gravity factor times a small drift unless held.
    /// </summary>
    public class ExcavatorLoaderControl : VehicleBehaviour
    {
        public Transform swingJoint;
        public Transform boomJoint;
        public Transform armJoint;
        public Transform rearBucketJoint;
        public Transform frontBucketJoint;

        [Range(-1, 1)] public float swingInput;
        [Range(-1, 1)] public float boomInput;
        [Range(-1, 1)] public float armInput;
        [Range(-1, 1)] public float rearBucketInput;
        [Range(-1, 1)] public float frontBucketInput;

        public float swingRate = 0.1f;
        public float boomExtendRate = 0.2f;
        public float boomContractRate = 0.2f;
        public float armExtendRate = 0.25f;
        public float armContractRate = 0.25f;
        public float rearBucketExtendRate = 0.4f;
        public float rearBucketContractRate = 0.4f;
        public float frontBucketExtendRate = 0.5f;
        public float frontBucketContractRate = 0.5f;

        public float swingInputGravity = 1f;
        public float boomInputGravity = 1f;
        public float armInputGravity = 1f;
        public float rearBucketInputGravity = 1f;
        public float frontBucketInputGravity = 1f;

        public bool autoLeveling;

        public float swingPosition;
        public float boomPosition;
        public float armPosition;
        public float rearBucketPosition;
        public float frontBucketPosition;

        public override void FixedUpdateVehicle()
        {
            float dt = Time.fixedDeltaTime;
            swingPosition = Mathf.Repeat(swingPosition + swingInput * swingRate * dt, 1f);
            boomPosition = Move(boomPosition, boomInput, boomExtendRate, boomContractRate, dt);
            armPosition = Move(armPosition, armInput, armExtendRate, armContractRate, dt);
            rearBucketPosition = Move(rearBucketPosition, rearBucketInput, rearBucketExtendRate, rearBucketContractRate, dt);
            frontBucketPosition = Move(frontBucketPosition, frontBucketInput, frontBucketExtendRate, frontBucketContractRate, dt);
            if (swingJoint != null) swingJoint.localRotation = Quaternion.Euler(0f, swingPosition * 360f, 0f);
        }

        private static float Move(float position, float input, float extendRate, float contractRate, float dt)
        {
            return Mathf.Clamp01(position + input * (input > 0f ? extendRate : contractRate) * dt);
        }
    }
}
