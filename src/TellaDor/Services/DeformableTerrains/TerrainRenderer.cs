using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Draws a deformable terrain; with visual merge on, the surface is drawn the merge distance
    /// lower so merging particles sink into it.
    /// </summary>
    public class TerrainRenderer : MonoBehaviour
    {
        public bool enableVisualMerge;
        public float visualMergeDistance = 0.1f;
    }
}
