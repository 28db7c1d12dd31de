// Stand-in for the vehicle physics package's WheelLoaderControl: the hydraulic boom and bucket of a loader arm: positions follow the inputs and turn the joints between their limits.
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    /// <summary>
    /// Hydraulic boom and bucket of a loader arm: each step the normalized positions follow the
    /// inputs at their rates, within 0..1, and the joints turn between their angle limits.
    /// </summary>
    public class WheelLoaderControl : VehicleBehaviour
    {
        public Transform boomJoint;
        public Transform bucketJoint;
        public Transform steeringJoint;

        [Range(-1, 1)] public float boomInput;
        [Range(-1, 1)] public float bucketInput;
        public float boomRate = 0.25f;
        public float bucketRate = 0.5f;
        public Vector2 boomAngles = new Vector2(-40f, 45f);
        public Vector2 bucketAngles = new Vector2(-45f, 60f);

        public float boomPosition;
        public float bucketPosition;

        public override void FixedUpdateVehicle()
        {
            boomPosition = Mathf.Clamp01(boomPosition + boomInput * boomRate * Time.fixedDeltaTime);
            bucketPosition = Mathf.Clamp01(bucketPosition + bucketInput * bucketRate * Time.fixedDeltaTime);
            if (boomJoint != null) boomJoint.localRotation = Quaternion.Euler(-Mathf.Lerp(boomAngles.x, boomAngles.y, boomPosition), 0f, 0f);
            if (bucketJoint != null) bucketJoint.localRotation = Quaternion.Euler(-Mathf.Lerp(bucketAngles.x, bucketAngles.y, bucketPosition), 0f, 0f);
        }
    }
}
