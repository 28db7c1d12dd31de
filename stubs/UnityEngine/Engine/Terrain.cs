// Stand-in for UnityEngine.Terrain: keeps its data and drawing settings; draws nothing (engine stand-in, not the engine's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
        private static readonly List<Terrain> terrains = new List<Terrain>();
        public Terrain() { terrains.Add(this); }

        [field: SerializeField] public TerrainData terrainData { get; set; }
        [field: SerializeField] public Material materialTemplate { get; set; }
        [field: SerializeField] public float basemapDistance { get; set; } = 1000f;
        [field: SerializeField] public float heightmapPixelError { get; set; } = 5f;
        [field: SerializeField] public bool drawHeightmap { get; set; } = true;
        [field: SerializeField] public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool castShadows { get => shadowCastingMode != Rendering.ShadowCastingMode.Off; set => shadowCastingMode = value ? Rendering.ShadowCastingMode.On : Rendering.ShadowCastingMode.Off; }
        /// <summary>
        /// Nothing in this stub assigns the neighbors, so they stay null, whereas Unity fills them
        /// for terrains that connect automatically.
        /// </summary>
        public Terrain leftNeighbor { get; private set; }
        public Terrain topNeighbor { get; private set; }
        public Terrain rightNeighbor { get; private set; }
        public Terrain bottomNeighbor { get; private set; }

        internal override void SendDestroy()
        {
            terrains.Remove(this);
            base.SendDestroy();
        }
    }
}
