// Stand-in for the vehicle physics package's DumperControl: the dump body's cylinder: its position follows the input at the extend and contract rates and turns the body up to maxAngle.
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    /// <summary>
    /// The dump body's cylinder: positive input extends it at extendRate, negative contracts it at
    /// contractRate; position is 0 (down) to 1 (fully raised) and the body turns up to maxAngle.
    /// </summary>
    public class DumperControl : VehicleBehaviour
    {
        public Transform dumpBodyJoint;
        [Range(-1, 1)] public float input;
        public float extendRate = 0.1f;
        public float contractRate = 0.15f;
        public float maxAngle = 55f;
        public float position;

        public override void FixedUpdateVehicle()
        {
            float rate = input > 0f ? extendRate : contractRate;
            position = Mathf.Clamp01(position + input * rate * Time.fixedDeltaTime);
            if (dumpBodyJoint != null) dumpBodyJoint.localRotation = Quaternion.Euler(-position * maxAngle, 0f, 0f);
        }
    }
}
