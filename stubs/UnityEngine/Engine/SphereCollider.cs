// Stand-in for UnityEngine.SphereCollider: keeps center and radius (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * transform.lossyScale.x));
    }
}
