/*
 * Swaps the mesh on a MeshFilter by distance band and clears it while invisible. lastMesh
 * remembers the most recent non-null mesh applied, starting with the filter's mesh at initialize.
 * A band with no mesh of its own keeps the current mesh, and after an invisible call it restores
 * the remembered one.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Core.CullingSystem.Behaviours
{
    public class LODMeshFilterCullingBehaviour : BaseCullingBehaviour
    {
        [FormerlySerializedAs("renderer")]
        public MeshFilter Renderer;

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
                Renderer = GetComponent<MeshFilter>();
            lastMesh = Renderer.mesh;
        }

        public override void SetInvisibleBehaviour()
        {
            Renderer.mesh = null;
        }

        public override void SetVeryNearDistanceBehaviour()
        {
            if (veryNearMesh != null || Renderer.mesh == null)
                SetMesh(veryNearMesh);
        }

        public override void SetNearDistanceBehaviour()
        {
            // Example: nearMesh is null. While a mesh is shown the condition is false and nothing
            // changes; after SetInvisibleBehaviour has cleared the mesh, the condition holds and
            // SetMesh(null) puts lastMesh back.
            if (nearMesh != null || Renderer.mesh == null)
                SetMesh(nearMesh);
        }

        public override void SetMidNearDistanceBehaviour()
        {
            if (midNearMesh != null || Renderer.mesh == null)
                SetMesh(midNearMesh);
        }

        public override void SetMidDistanceBehaviour()
        {
            if (midMesh != null || Renderer.mesh == null)
                SetMesh(midMesh);
        }

        public override void SetMidFarDistanceBehaviour()
        {
            if (midFarMesh != null || Renderer.mesh == null)
                SetMesh(midFarMesh);
        }

        public override void SetFarDistanceBehaviour()
        {
            if (farMesh != null || Renderer.mesh == null)
                SetMesh(farMesh);
        }

        public override void SetVeryFarDistanceBehaviour()
        {
            if (veryFarMesh != null || Renderer.mesh == null)
                SetMesh(veryFarMesh);
        }

        /// <summary>
        /// A null argument leaves lastMesh as it is, so the filter receives the last mesh that was
        /// applied.
        /// </summary>
        private void SetMesh(Mesh mesh)
        {
            if (mesh != null)
                lastMesh = mesh;
            Renderer.mesh = lastMesh;
        }
    }
}
