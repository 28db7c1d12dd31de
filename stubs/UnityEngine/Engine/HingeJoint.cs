// Stand-in for UnityEngine.HingeJoint: keeps its motor and whether it is used (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class HingeJoint : Joint
    {
        [field: SerializeField] public JointMotor motor { get; set; }
        [field: SerializeField] public bool useMotor { get; set; }
    }
}
