using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// A tool that changes the deformable terrains (a bucket, a blade, a wheel). A cutter, at the
    /// end of each frame, cuts every sample under its collider down to the collider's bottom and
    /// blocks those samples; a compactor presses the ground on contact (see Compactor).
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class TerrainModifier : MonoBehaviour
    {
        public enum Type
        {
            CUTTER,
            COMPACTOR
        }

        public delegate void TerrainCutHandler(DeformableTerrain terrain, int sampleX, int sampleZ, float height);

        /// <summary>
        /// A sample to cut and the height, in the terrain's space, it is cut down to.
        /// </summary>
        public event TerrainCutHandler OnTerrainCut;

        public Type ModifierType = Type.CUTTER;

        public Manager Manager { get; set; }
        public bool IsInitialized { get; set; }

        public void EndOfFrameActions()
        {
            if (!IsInitialized || !isActiveAndEnabled || ModifierType != Type.CUTTER)
                return;

            Bounds bounds = GetComponent<Collider>().bounds;
            DeformableTerrain terrain = Manager.GetNearestTerrain(GetComponent<Collider>());
            if (terrain == null)
                return;

            terrain.GetSampleFromPosition(bounds.min.x, bounds.min.z, out int minX, out int minZ, out _, out _);
            terrain.GetSampleFromPosition(bounds.max.x, bounds.max.z, out int maxX, out int maxZ, out _, out _);
            float bottom = bounds.min.y - terrain.transform.position.y;
            for (int z = Mathf.Max(minZ, 0); z <= Mathf.Min(maxZ, terrain.SizeData.NumSamplesZ - 1); z++)
            {
                for (int x = Mathf.Max(minX, 0); x <= Mathf.Min(maxX, terrain.SizeData.NumSamplesX - 1); x++)
                {
                    terrain.BlockSample(x, z);
                    if (terrain.GetNewHeight(x, z, false) > bottom)
                        OnTerrainCut?.Invoke(terrain, x, z, bottom);
                }
            }
        }
    }
}
