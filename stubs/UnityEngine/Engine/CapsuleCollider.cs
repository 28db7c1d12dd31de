// Stand-in for UnityEngine.CapsuleCollider: keeps its center, radius, height and axis (0 x, 1 y, 2 z); its bounds hold the capsule as the transform turns it (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        [field: SerializeField] public float height { get; set; } = 2f;
        [field: SerializeField] public int direction { get; set; } = 1;

        public override Bounds bounds
        {
            get
            {
                var size = Vector3.one * (2f * radius);
                size[direction] = Mathf.Max(height, 2f * radius);
                return OrientedBounds(center, size);
            }
        }
    }
}
