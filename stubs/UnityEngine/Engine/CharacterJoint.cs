// Stand-in for UnityEngine.CharacterJoint: keeps its limits (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class CharacterJoint : Joint
    {
        [field: SerializeField] public Vector3 swingAxis { get; set; } = Vector3.up;
        [field: SerializeField] public SoftJointLimit lowTwistLimit { get; set; }
        [field: SerializeField] public SoftJointLimit highTwistLimit { get; set; }
        [field: SerializeField] public SoftJointLimit swing1Limit { get; set; }
        [field: SerializeField] public SoftJointLimit swing2Limit { get; set; }
        [field: SerializeField] public bool enableProjection { get; set; }
    }
}
