// Stand-in for UnityEngine.BoxCollider: keeps center and size; its bounds hold the box as the transform turns it (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => OrientedBounds(center, size);
    }
}
