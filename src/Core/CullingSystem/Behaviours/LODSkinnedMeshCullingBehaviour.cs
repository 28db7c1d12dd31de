/*
 * Swaps the shared mesh of a SkinnedMeshRenderer by distance band and removes it while invisible.
 * Bands without a mesh leave the current one in place. lastMesh is written only by
 * SetInvisibleBehaviour, which saves the mesh being shown, and SetVisibleBehaviour puts that mesh
 * back.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Core.CullingSystem.Behaviours
{
    public class LODSkinnedMeshCullingBehaviour : BaseCullingBehaviour
    {
        [FormerlySerializedAs("renderer")]
        public SkinnedMeshRenderer Renderer;
        public Mesh veryNearMesh;
        public Mesh nearMesh;
        public Mesh midNearMesh;
        public Mesh midMesh;
        public Mesh midFarMesh;
        public Mesh farMesh;
        public Mesh veryFarMesh;

        private Mesh lastMesh;
        
        protected override void Initialize()
        {
            if (Renderer == null)
                Renderer = GetComponent<SkinnedMeshRenderer>();
        }

        /// <summary>
        /// Before any invisible call lastMesh is still null, so this assigns no mesh.
        /// </summary>
        public override void SetVisibleBehaviour()
        {
            SetMesh(lastMesh);
        }

        public override void SetInvisibleBehaviour()
        {
            // A null shared mesh stops drawing without disabling the renderer; the mesh comes back
            // when visible again.
            if (Renderer.sharedMesh != null)
                lastMesh = Renderer.sharedMesh;
            SetMesh(null);
        }

        /// <summary>
        /// Distance changes never touch lastMesh. A band change while invisible assigns the band
        /// mesh directly, and a later visible call replaces it with the mesh saved at the invisible
        /// call.
        /// </summary>
        public override void SetVeryNearDistanceBehaviour()
        {
            if (veryNearMesh != null)
                SetMesh(veryNearMesh);
        }

        public override void SetNearDistanceBehaviour()
        {
            if (nearMesh != null)
                SetMesh(nearMesh);
        }

        public override void SetMidNearDistanceBehaviour()
        {
            if (midNearMesh != null)
                SetMesh(midNearMesh);
        }

        public override void SetMidDistanceBehaviour()
        {
            if (midMesh != null)
                SetMesh(midMesh);
        }

        public override void SetMidFarDistanceBehaviour()
        {
            if (midFarMesh != null)
                SetMesh(midFarMesh);
        }

        public override void SetFarDistanceBehaviour()
        {
            if (farMesh != null)
                SetMesh(farMesh);
        }

        public override void SetVeryFarDistanceBehaviour()
        {
            if (veryFarMesh != null)
                SetMesh(veryFarMesh);
        }

        private void SetMesh(Mesh mesh)
        {
            Renderer.sharedMesh = mesh;
        }
    }
}
