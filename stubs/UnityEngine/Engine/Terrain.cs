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

        [field: SerializeField] public TerrainData terrainData { get; set; }
        [field: SerializeField] public Material materialTemplate { get; set; }
        [field: SerializeField] public float basemapDistance { get; set; } = 1000f;
        [field: SerializeField] public float heightmapPixelError { get; set; } = 5f;
        [field: SerializeField] public float detailObjectDistance { get; set; } = 80f;
        [field: SerializeField] public float detailObjectDensity { get; set; } = 1f;
        [field: SerializeField] public float treeDistance { get; set; } = 5000f;
        [field: SerializeField] public float treeBillboardDistance { get; set; } = 50f;
        [field: SerializeField] public bool drawTreesAndFoliage { get; set; } = true;
        [field: SerializeField] public bool drawHeightmap { get; set; } = true;
        [field: SerializeField] public bool drawInstanced { get; set; }
        [field: SerializeField] public bool allowAutoConnect { get; set; }
        [field: SerializeField] public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        [field: SerializeField] public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }
        [field: SerializeField] public int groupingID { get; set; }
        public bool castShadows { get => shadowCastingMode != Rendering.ShadowCastingMode.Off; set => shadowCastingMode = value ? Rendering.ShadowCastingMode.On : Rendering.ShadowCastingMode.Off; }
        public Terrain leftNeighbor { get; private set; }
        public Terrain topNeighbor { get; private set; }
        public Terrain rightNeighbor { get; private set; }
        public Terrain bottomNeighbor { get; private set; }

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
        public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom)
        {
            leftNeighbor = left;
            topNeighbor = top;
            rightNeighbor = right;
            bottomNeighbor = bottom;
        }

        internal override void SendDestroy()
        {
            terrains.Remove(this);
            base.SendDestroy();
        }
    }
}
