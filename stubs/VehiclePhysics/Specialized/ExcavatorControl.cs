// Stand-in for the vehicle physics package's ExcavatorControl: the hydraulics of a backhoe with a sideshifting boom: swing, boom, stick, bucket and sideshift positions follow their inputs.
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    /// <summary>
    /// The hydraulics of a backhoe with a sideshifting boom: swing, boom, stick, bucket and
    /// sideshift positions follow their inputs at their rates each step, within 0..1.
    /// </summary>
    public class ExcavatorControl : VehicleBehaviour
    {
        public Transform swingJoint;
        public Transform boomJoint;
        public Transform stickJoint;
        public Transform bucketJoint;
        public Transform sideshiftJoint;

        [Range(-1, 1)] public float swingInput;
        [Range(-1, 1)] public float boomInput;
        [Range(-1, 1)] public float stickInput;
        [Range(-1, 1)] public float bucketInput;
        [Range(-1, 1)] public float sideshiftInput;

        public float swingRate = 0.1f;
        public float boomRate = 0.2f;
        public float stickRate = 0.25f;
        public float bucketRate = 0.4f;
        public float sideshiftRate = 0.2f;

        public float swingPosition;
        public float boomPosition;
        public float stickPosition;
        public float bucketPosition;
        public float sideshiftPosition;

        public override void FixedUpdateVehicle()
        {
            float dt = Time.fixedDeltaTime;
            swingPosition = Mathf.Clamp01(swingPosition + swingInput * swingRate * dt);
            boomPosition = Mathf.Clamp01(boomPosition + boomInput * boomRate * dt);
            stickPosition = Mathf.Clamp01(stickPosition + stickInput * stickRate * dt);
            bucketPosition = Mathf.Clamp01(bucketPosition + bucketInput * bucketRate * dt);
            sideshiftPosition = Mathf.Clamp01(sideshiftPosition + sideshiftInput * sideshiftRate * dt);
        }
    }
}
