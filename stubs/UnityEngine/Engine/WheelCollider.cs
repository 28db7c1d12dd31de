// Stand-in for UnityEngine.WheelCollider: keeps its settings and torques; the wheel never touches ground (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class WheelCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        [field: SerializeField] public float mass { get; set; } = 20f;
        [field: SerializeField] public float suspensionDistance { get; set; } = 0.3f;
        [field: SerializeField] public float forceAppPointDistance { get; set; }
        [field: SerializeField] public float wheelDampingRate { get; set; } = 0.25f;
        [field: SerializeField] public float motorTorque { get; set; }
        [field: SerializeField] public float brakeTorque { get; set; }
        [field: SerializeField] public float steerAngle { get; set; }
        public float rpm { get; private set; }
        public bool isGrounded => false;
        public float sprungMass { get; private set; }
        [field: SerializeField] public JointSpring suspensionSpring { get; set; }
        [field: SerializeField] public WheelFrictionCurve forwardFriction { get; set; }
        [field: SerializeField] public WheelFrictionCurve sidewaysFriction { get; set; }

        public bool GetGroundHit(out WheelHit hit) { hit = default; return false; }
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.TransformPoint(center);
            quat = transform.rotation;
        }
        public void ConfigureVehicleSubsteps(float speedThreshold, int stepsBelowThreshold, int stepsAboveThreshold) { }
    }

    public struct WheelHit
    {
        [field: SerializeField] public Collider collider { get; set; }
        [field: SerializeField] public Vector3 point { get; set; }
        [field: SerializeField] public Vector3 normal { get; set; }
        [field: SerializeField] public Vector3 forwardDir { get; set; }
        [field: SerializeField] public Vector3 sidewaysDir { get; set; }
        [field: SerializeField] public float force { get; set; }
        [field: SerializeField] public float forwardSlip { get; set; }
        [field: SerializeField] public float sidewaysSlip { get; set; }
    }

    public struct WheelFrictionCurve
    {
        [field: SerializeField] public float extremumSlip { get; set; }
        [field: SerializeField] public float extremumValue { get; set; }
        [field: SerializeField] public float asymptoteSlip { get; set; }
        [field: SerializeField] public float asymptoteValue { get; set; }
        [field: SerializeField] public float stiffness { get; set; }
    }
}
