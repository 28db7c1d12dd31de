// Stand-in for UnityEngine.ConfigurableJoint: keeps its motions, limits and drives (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public class ConfigurableJoint : Joint
    {
        [field: SerializeField] public ConfigurableJointMotion xMotion { get; set; } = ConfigurableJointMotion.Free;
        [field: SerializeField] public ConfigurableJointMotion zMotion { get; set; } = ConfigurableJointMotion.Free;
        [field: SerializeField] public ConfigurableJointMotion angularXMotion { get; set; } = ConfigurableJointMotion.Free;
        [field: SerializeField] public ConfigurableJointMotion angularYMotion { get; set; } = ConfigurableJointMotion.Free;
        [field: SerializeField] public ConfigurableJointMotion angularZMotion { get; set; } = ConfigurableJointMotion.Free;
    }
}
