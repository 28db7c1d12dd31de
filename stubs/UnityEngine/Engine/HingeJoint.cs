// Stand-in for UnityEngine.HingeJoint: keeps motor, spring and limits; the angle stays where it is (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class HingeJoint : Joint
    {
        public JointMotor motor { get; set; }
        public JointSpring spring { get; set; }
        public JointLimits limits { get; set; }
        public bool useMotor { get; set; }
        public bool useSpring { get; set; }
        public bool useLimits { get; set; }
        public float angle => 0f;
        public float velocity => 0f;
    }
}
