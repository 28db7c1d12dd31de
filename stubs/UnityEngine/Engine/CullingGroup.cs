// Stand-in for UnityEngine.CullingGroup: keeps its spheres, distance bands and camera; visibility is not computed, so no state change is reported (engine stand-in, not the engine's code).
using System;

namespace UnityEngine
{
    public class CullingGroup : IDisposable
    {
        public delegate void StateChanged(CullingGroupEvent sphere);

        private BoundingSphere[] spheres = new BoundingSphere[0];
        private int count;
        private float[] distances = new float[0];

        public StateChanged onStateChanged;
        public bool enabled { get; set; } = true;
        public Camera targetCamera { get; set; }
        public Transform distanceReferenceTransform { get; private set; }
        public Vector3 distanceReferencePoint { get; private set; }

        public void SetBoundingSpheres(BoundingSphere[] array) { spheres = array ?? new BoundingSphere[0]; count = spheres.Length; }
        public void SetBoundingSphereCount(int count) => this.count = Math.Min(count, spheres.Length);
        public void EraseSwapBack(int index) { if (index < count) { spheres[index] = spheres[count - 1]; count--; } }
        public void SetBoundingDistances(float[] distances) => this.distances = (float[])(distances ?? new float[0]).Clone();
        public void SetDistanceReferencePoint(Transform transform) => distanceReferenceTransform = transform;
        public void SetDistanceReferencePoint(Vector3 point) { distanceReferenceTransform = null; distanceReferencePoint = point; }
        public bool IsVisible(int index) => false;
        public int GetDistance(int index) => distances.Length;
        public int QueryIndices(bool visible, int[] result, int firstIndex) => 0;
        public void Dispose() { onStateChanged = null; spheres = new BoundingSphere[0]; count = 0; }
    }

    public struct BoundingSphere
    {
        public Vector3 position;
        public float radius;
        public BoundingSphere(Vector3 pos, float rad) { position = pos; radius = rad; }
        public BoundingSphere(Vector4 packedSphere) { position = new Vector3(packedSphere.x, packedSphere.y, packedSphere.z); radius = packedSphere.w; }
    }

    public struct CullingGroupEvent
    {
        internal int m_Index;
        internal byte m_PrevState, m_ThisState;
        public int index => m_Index;
        public bool isVisible => (m_ThisState & 0x80) != 0;
        public bool wasVisible => (m_PrevState & 0x80) != 0;
        public bool hasBecomeVisible => isVisible && !wasVisible;
        public bool hasBecomeInvisible => !isVisible && wasVisible;
        public int currentDistance => m_ThisState & 0x7f;
        public int previousDistance => m_PrevState & 0x7f;
    }
}
