// Stand-in for UnityEngine.FixedJoint (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class FixedJoint : Joint { }
}
