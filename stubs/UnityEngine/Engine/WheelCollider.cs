// Stand-in for UnityEngine.WheelCollider: keeps its settings and torques; the wheel never touches ground (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class WheelCollider : Collider
    {
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        [field: SerializeField] public float suspensionDistance { get; set; } = 0.3f;
        [field: SerializeField] public float steerAngle { get; set; }
        public float rpm { get; private set; }
    }
}
