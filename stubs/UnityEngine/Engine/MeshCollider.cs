// Stand-in for UnityEngine.MeshCollider: keeps its mesh and flags (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        [field: SerializeField] public Mesh sharedMesh { get; set; }
        [field: SerializeField] public bool convex { get; set; }
        public override Bounds bounds => sharedMesh == null ? base.bounds : new Bounds(transform.TransformPoint(sharedMesh.bounds.center), Vector3.Scale(sharedMesh.bounds.size, transform.lossyScale));
    }
}
