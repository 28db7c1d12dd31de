// Stand-in for UnityEngine.ConfigurableJoint: keeps its motions, limits and drives (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public enum ConfigurableJointMotion { Locked, Limited, Free }
    public enum RotationDriveMode { XYAndZ, Slerp }

    public class ConfigurableJoint : Joint
    {
        [field: SerializeField] public Vector3 secondaryAxis { get; set; } = Vector3.up;
        [field: SerializeField] public ConfigurableJointMotion xMotion { get; set; } = ConfigurableJointMotion.Free;
        [field: SerializeField] public ConfigurableJointMotion yMotion { get; set; } = ConfigurableJointMotion.Free;
        [field: SerializeField] public ConfigurableJointMotion zMotion { get; set; } = ConfigurableJointMotion.Free;
        [field: SerializeField] public ConfigurableJointMotion angularXMotion { get; set; } = ConfigurableJointMotion.Free;
        [field: SerializeField] public ConfigurableJointMotion angularYMotion { get; set; } = ConfigurableJointMotion.Free;
        [field: SerializeField] public ConfigurableJointMotion angularZMotion { get; set; } = ConfigurableJointMotion.Free;
        [field: SerializeField] public SoftJointLimit linearLimit { get; set; }
        [field: SerializeField] public SoftJointLimitSpring linearLimitSpring { get; set; }
        [field: SerializeField] public SoftJointLimit lowAngularXLimit { get; set; }
        [field: SerializeField] public SoftJointLimit highAngularXLimit { get; set; }
        [field: SerializeField] public SoftJointLimit angularYLimit { get; set; }
        [field: SerializeField] public SoftJointLimit angularZLimit { get; set; }
        [field: SerializeField] public JointDrive xDrive { get; set; }
        [field: SerializeField] public JointDrive yDrive { get; set; }
        [field: SerializeField] public JointDrive zDrive { get; set; }
        [field: SerializeField] public JointDrive angularXDrive { get; set; }
        [field: SerializeField] public JointDrive angularYZDrive { get; set; }
        [field: SerializeField] public JointDrive slerpDrive { get; set; }
        [field: SerializeField] public RotationDriveMode rotationDriveMode { get; set; }
        [field: SerializeField] public Vector3 targetPosition { get; set; }
        [field: SerializeField] public Vector3 targetVelocity { get; set; }
        [field: SerializeField] public Quaternion targetRotation { get; set; } = Quaternion.identity;
        [field: SerializeField] public Vector3 targetAngularVelocity { get; set; }
        [field: SerializeField] public bool configuredInWorldSpace { get; set; }
        [field: SerializeField] public bool swapBodies { get; set; }
    }
}
