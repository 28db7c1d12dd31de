// Stand-in for UnityEngine.CullingGroup: keeps its spheres, distance bands and camera; once a frame, after LateUpdate, it tests each sphere against the enabled
// target camera's frustum and the distance bands from the reference point, and reports the spheres whose state changed (engine stand-in, not the engine's code).
using System;

namespace UnityEngine
{
    public class CullingGroup : IDisposable
    {
        public delegate void StateChanged(CullingGroupEvent sphere);

        private BoundingSphere[] spheres = new BoundingSphere[0];
        private int count;
        private float[] distances = new float[0];
        private byte[] states = new byte[0];

        public CullingGroup()
        {
            EngineHost.BeforeFrame += Cull;
        }

        public StateChanged onStateChanged;
        public bool enabled { get; set; } = true;
        public Camera targetCamera { get; set; }
        public Transform distanceReferenceTransform { get; private set; }
        public Vector3 distanceReferencePoint { get; private set; }

        public void SetBoundingSpheres(BoundingSphere[] array) { spheres = array ?? new BoundingSphere[0]; count = spheres.Length; states = new byte[spheres.Length]; }
        public void SetBoundingSphereCount(int count) => this.count = Math.Min(count, spheres.Length);
        public void SetBoundingDistances(float[] distances) => this.distances = (float[])(distances ?? new float[0]).Clone();
        public void SetDistanceReferencePoint(Transform transform) => distanceReferenceTransform = transform;
        public void Dispose() { EngineHost.BeforeFrame -= Cull; onStateChanged = null; spheres = new BoundingSphere[0]; count = 0; }

        private void Cull()
        {
            if (!enabled || targetCamera == null || !targetCamera.isActiveAndEnabled) return;
            for (int i = 0; i < count; i++)
            {
                byte state = (byte)((InFrustum(spheres[i]) ? 0x80 : 0) | Band(spheres[i]));
                if (state == states[i]) continue;
                var sphereEvent = new CullingGroupEvent { m_Index = i, m_PrevState = states[i], m_ThisState = state };
                states[i] = state;
                onStateChanged?.Invoke(sphereEvent);
            }
        }

        private int Band(BoundingSphere sphere)
        {
            Vector3 reference = distanceReferenceTransform != null ? distanceReferenceTransform.position : distanceReferencePoint;
            float distance = Mathf.Max(0f, Vector3.Distance(reference, sphere.position) - sphere.radius);
            int band = 0;
            while (band < distances.Length && distance >= distances[band]) band++;
            return band;
        }

        /// <summary>
        /// Each axis is compared with the half extent at the sphere centre's depth, widened by the
        /// radius, rather than with the distance to the frustum's side planes, so spheres just
        /// outside a slanted side can count as visible where Unity's plane test would cull them.
        /// </summary>
        private bool InFrustum(BoundingSphere sphere)
        {
            Vector3 local = targetCamera.transform.InverseTransformPoint(sphere.position);
            float r = sphere.radius;
            if (local.z + r < targetCamera.nearClipPlane || local.z - r > targetCamera.farClipPlane) return false;
            float halfHeight = targetCamera.orthographic ? targetCamera.orthographicSize : Mathf.Max(local.z, 0f) * Mathf.Tan(targetCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            return Mathf.Abs(local.y) - r <= halfHeight && Mathf.Abs(local.x) - r <= halfHeight * targetCamera.aspect;
        }
    }

    public struct BoundingSphere
    {
        public Vector3 position;
        public float radius;
        public BoundingSphere(Vector4 packedSphere) { position = new Vector3(packedSphere.x, packedSphere.y, packedSphere.z); radius = packedSphere.w; }
    }

    public struct CullingGroupEvent
    {
        internal int m_Index;
        internal byte m_PrevState, m_ThisState;
        public int index => m_Index;
        public bool isVisible => (m_ThisState & 0x80) != 0;
        public int currentDistance => m_ThisState & 0x7f;
    }
}
