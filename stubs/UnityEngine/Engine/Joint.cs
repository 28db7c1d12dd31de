// Stand-in for UnityEngine.Joint and its settings structs: keeps what is set; no constraint is solved (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class Joint : Component
    {
        [field: SerializeField] public Rigidbody connectedBody { get; set; }
    }

    public struct JointMotor
    {
        [field: SerializeField] public float targetVelocity { get; set; }
        [field: SerializeField] public float force { get; set; }
    }
}
