// Stand-in for UnityEngine.CullingGroup: once a frame, after LateUpdate, it tests each sphere against the enabled target camera's frustum and
// the distance bands from the reference point, and raises onStateChanged for the spheres whose visibility or band changed (engine stand-in, not the engine's code).
using System;

namespace UnityEngine
{
    public class CullingGroup : IDisposable
    {
        public delegate void StateChanged(CullingGroupEvent sphere);

        public Camera targetCamera { get; set; }
        public StateChanged onStateChanged { get; set; }

        private BoundingSphere[] spheres = new BoundingSphere[0];
        private int count;
        private float[] distances = new float[0];
        private Transform reference;
        private bool[] visible = new bool[0];
        private int[] bands = new int[0];

        public CullingGroup()
        {
            EngineHost.BeforeFrame += Cull;
        }

        public void SetBoundingSpheres(BoundingSphere[] array)
        {
            spheres = array;
            visible = new bool[array.Length];
            bands = new int[array.Length];
        }

        public void SetBoundingSphereCount(int count) => this.count = count;
        public void SetBoundingDistances(float[] distances) => this.distances = distances;
        public void SetDistanceReferencePoint(Transform point) => reference = point;

        public void Dispose()
        {
            EngineHost.BeforeFrame -= Cull;
            onStateChanged = null;
        }

        private void Cull()
        {
            if (targetCamera == null || !targetCamera.isActiveAndEnabled) return;
            for (int i = 0; i < count && i < spheres.Length; i++)
            {
                bool isVisible = InFrustum(spheres[i]);
                int band = Band(spheres[i]);
                if (isVisible == visible[i] && band == bands[i]) continue;
                visible[i] = isVisible;
                bands[i] = band;
                onStateChanged?.Invoke(new CullingGroupEvent(i, isVisible, band));
            }
        }

        private int Band(BoundingSphere sphere)
        {
            if (reference == null) return 0;
            float distance = Mathf.Max(0f, Vector3.Distance(reference.position, sphere.position) - sphere.radius);
            int band = 0;
            while (band < distances.Length && distance >= distances[band]) band++;
            return band;
        }

        private bool InFrustum(BoundingSphere sphere)
        {
            Vector3 local = targetCamera.transform.InverseTransformPoint(sphere.position);
            float r = sphere.radius;
            if (local.z + r < targetCamera.nearClipPlane || local.z - r > targetCamera.farClipPlane) return false;
            float depth = Mathf.Max(local.z, 0f);
            float halfHeight = targetCamera.orthographic ? targetCamera.orthographicSize : depth * Mathf.Tan(targetCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            return Mathf.Abs(local.y) - r <= halfHeight && Mathf.Abs(local.x) - r <= halfHeight * targetCamera.aspect;
        }
    }
}
