// Stand-in for UnityEngine.Terrain: keeps its data and drawing settings; draws nothing (engine stand-in, not the engine's code).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
        private static readonly List<Terrain> terrains = new List<Terrain>();
        public Terrain() { terrains.Add(this); }

        public static Terrain activeTerrain => activeTerrains.FirstOrDefault();
        public static Terrain[] activeTerrains => terrains.Where(t => t && t.isActiveAndEnabled).ToArray();

        public TerrainData terrainData { get; set; }
        public Material materialTemplate { get; set; }
        public float basemapDistance { get; set; } = 1000f;
        public float heightmapPixelError { get; set; } = 5f;
        public float detailObjectDistance { get; set; } = 80f;
        public float detailObjectDensity { get; set; } = 1f;
        public float treeDistance { get; set; } = 5000f;
        public float treeBillboardDistance { get; set; } = 50f;
        public bool drawTreesAndFoliage { get; set; } = true;
        public bool drawHeightmap { get; set; } = true;
        public bool castShadows { get; set; } = true;
        public bool drawInstanced { get; set; }
        public bool allowAutoConnect { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }
        public int groupingID { get; set; }

        /// <summary>Height of the terrain surface under a world position, from its height samples.</summary>
        public float SampleHeight(Vector3 worldPosition)
        {
            if (terrainData == null) return 0f;
            var local = worldPosition - transform.position;
            var size = terrainData.size;
            return terrainData.GetInterpolatedHeight(size.x == 0 ? 0 : local.x / size.x, size.z == 0 ? 0 : local.z / size.z);
        }
        public Vector3 GetPosition() => transform.position;
        public void Flush() { }
        public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom) { }

        internal override void SendDestroy()
        {
            terrains.Remove(this);
            base.SendDestroy();
        }
    }
}
