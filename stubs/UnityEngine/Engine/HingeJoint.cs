// Stand-in for UnityEngine.HingeJoint: keeps motor, spring and limits; the angle stays where it is (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class HingeJoint : Joint
    {
        [field: SerializeField] public JointMotor motor { get; set; }
        [field: SerializeField] public JointSpring spring { get; set; }
        [field: SerializeField] public JointLimits limits { get; set; }
        [field: SerializeField] public bool useMotor { get; set; }
        [field: SerializeField] public bool useSpring { get; set; }
        [field: SerializeField] public bool useLimits { get; set; }
        public float angle => 0f;
        public float velocity => 0f;
    }
}
