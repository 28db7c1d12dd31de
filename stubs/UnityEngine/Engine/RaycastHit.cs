// Stand-in for UnityEngine.RaycastHit: the result of a cast (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider == null ? null : collider.transform;
    }
}
