// Stand-in for UnityEngine.Joint and its settings structs: keeps what is set; no constraint is solved (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class Joint : Component
    {
        [field: SerializeField] public Rigidbody connectedBody { get; set; }
        [field: SerializeField] public Vector3 anchor { get; set; }
        [field: SerializeField] public Vector3 connectedAnchor { get; set; }
        [field: SerializeField] public bool autoConfigureConnectedAnchor { get; set; } = true;
        [field: SerializeField] public Vector3 axis { get; set; } = Vector3.right;
        [field: SerializeField] public float breakForce { get; set; } = float.PositiveInfinity;
        [field: SerializeField] public float breakTorque { get; set; } = float.PositiveInfinity;
        [field: SerializeField] public bool enableCollision { get; set; }
        [field: SerializeField] public bool enablePreprocessing { get; set; } = true;
        [field: SerializeField] public float massScale { get; set; } = 1f;
        [field: SerializeField] public float connectedMassScale { get; set; } = 1f;
        public Vector3 currentForce => Vector3.zero;
        public Vector3 currentTorque => Vector3.zero;
    }

    public struct JointMotor
    {
        [field: SerializeField] public float targetVelocity { get; set; }
        [field: SerializeField] public float force { get; set; }
        [field: SerializeField] public bool freeSpin { get; set; }
    }

    public struct JointSpring
    {
        public float spring;
        public float damper;
        public float targetPosition;
    }

    public struct JointLimits
    {
        [field: SerializeField] public float min { get; set; }
        [field: SerializeField] public float max { get; set; }
        [field: SerializeField] public float bounciness { get; set; }
        [field: SerializeField] public float bounceMinVelocity { get; set; }
        [field: SerializeField] public float contactDistance { get; set; }
    }

    public struct SoftJointLimit
    {
        [field: SerializeField] public float limit { get; set; }
        [field: SerializeField] public float bounciness { get; set; }
        [field: SerializeField] public float contactDistance { get; set; }
    }

    public struct SoftJointLimitSpring
    {
        [field: SerializeField] public float spring { get; set; }
        [field: SerializeField] public float damper { get; set; }
    }

    public struct JointDrive
    {
        [field: SerializeField] public float positionSpring { get; set; }
        [field: SerializeField] public float positionDamper { get; set; }
        [field: SerializeField] public float maximumForce { get; set; }
    }
}
