// Stand-in for UnityEngine.CapsuleCollider: keeps its shape settings (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        [field: SerializeField] public float height { get; set; } = 2f;
        [field: SerializeField] public int direction { get; set; } = 1;
    }
}
