// Stand-in for UnityEngine.BoundingSphere: a position and a radius (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public struct BoundingSphere
    {
        public Vector3 position;
        public float radius;

        public BoundingSphere(Vector3 pos, float rad)
        {
            position = pos;
            radius = rad;
        }

        public BoundingSphere(Vector4 packedSphere) : this(new Vector3(packedSphere.x, packedSphere.y, packedSphere.z), packedSphere.w) { }
    }
}
