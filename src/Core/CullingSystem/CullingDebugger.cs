/*
 * Draws every culling sphere as an instanced mesh, sorted into one bucket per LOD level, with the
 * last bucket holding spheres outside the frustum. InitializeDebugger builds the buckets from the
 * manager's spheres. OnChangeSphere moves one sphere to its new bucket. Update draws each bucket
 * with its own material while the manager's debug flag is set. FinalizeDebugger empties everything
 * and stops drawing until the next InitializeDebugger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Core.CullingSystem
{
    [RequireComponent(typeof(CullingManager))]
    public class CullingDebugger : MonoBehaviour
    {
        /// <summary>
        /// There is one matrix list per lodMaterial entry. The list index is the LOD level, and the
        /// last index is for spheres that are not frustum-visible.
        /// </summary>
        private List<List<Matrix4x4>> transformList = new List<List<Matrix4x4>>();

        /// <summary>
        /// Records the bucket each sphere was last added to, so OnChangeSphere knows which list to
        /// remove its old matrix from.
        /// </summary>
        private Dictionary<CullingSphere, int> spherePrevLevel = new Dictionary<CullingSphere, int>();

        private CullingManager cullingManager;
        private bool finalized = false;

        public Material[] lodMaterial = new Material[8];
        public Mesh mesh;

        public void InitializeDebugger()
        {
            cullingManager = GetComponent<CullingManager>();
            InitializeSpheres();
            finalized = false;
        }

        private void InitializeSpheres()
        {
            InitializeTransformList(cullingManager.CullingSpheres);
        }

        public void FinalizeDebugger()
        {
            foreach (var matrices in transformList)
            {
                matrices.Clear();
            }

            transformList.Clear();
            transformList = new List<List<Matrix4x4>>();

            spherePrevLevel.Clear();
            spherePrevLevel = new Dictionary<CullingSphere, int>();

            finalized = true;
        }

        public void OnChangeSphere(CullingSphere cullingSphere)
        {
            Matrix4x4 matrix = NewMatrixSphere(cullingSphere);
            int prevLevel;
            if (spherePrevLevel.TryGetValue(cullingSphere, out prevLevel))
                transformList[prevLevel].Remove(transformList[prevLevel].Find(e => e.Equals(matrix)));
            SetMatrix(cullingSphere,matrix);
        }

        private void InitializeTransformList(CullingSphere[] cullingSpheres)
        {
            for (int i = 0; i < lodMaterial.Length; i++) transformList.Add(new List<Matrix4x4>());
            foreach (var cullingSphere in cullingSpheres)
            {
                SetMatrix(cullingSphere,NewMatrixSphere(cullingSphere));
            }

        }

        private Matrix4x4 NewMatrixSphere(CullingSphere cullingSphere)
        {
            Matrix4x4 matrix = new Matrix4x4();
            matrix.SetTRS(cullingSphere.transform.position, Quaternion.Euler(Vector3.zero), Vector3.one * cullingSphere.radius);
            return matrix;
        }

        private void SetMatrix(CullingSphere cullingSphere, Matrix4x4 matrix)
        {
            // For example, with 8 materials, a sphere outside the frustum goes to index 7. A
            // visible sphere's lodLevel must be below lodMaterial.Length.
            int index = cullingSphere.CurrentCullingStatus.isFrustumVisible
                ? (int) cullingSphere.CurrentCullingStatus.lodLevel
                : lodMaterial.Length-1;

            // 1023 is the instance limit of one DrawMeshInstanced call. Any sphere past it is not
            // drawn, and its level is not recorded.
            if (transformList[index].Count >= 1023) return;
            transformList[index].Add(matrix);
            spherePrevLevel[cullingSphere] = index;
        }

        private void Update()
        {
            if (!cullingManager || !cullingManager.debug || finalized) return;

            for (int i = 0; i < transformList.Count; i++)
            {
                // One draw call is made per bucket, with shadows and light probes off.
                Graphics.DrawMeshInstanced(mesh, 0, lodMaterial[i], transformList[i], null, UnityEngine.Rendering.ShadowCastingMode.Off, false);
            }
        }
    }
}
