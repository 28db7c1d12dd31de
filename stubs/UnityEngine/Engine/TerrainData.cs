// Stand-in for UnityEngine.TerrainData: a height grid and size that keep what is set (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class TerrainData : Object
    {
        private float[,] heights = new float[33, 33];

        public int heightmapResolution
        {
            get => heights.GetLength(0);
            // Any value of at least 1 is kept, unlike Unity, which rounds to a power of two plus
            // one within its limits.
            set { int n = Mathf.Max(1, value); heights = new float[n, n]; }
        }
        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
        public Vector3 heightmapScale => new Vector3(size.x / Mathf.Max(1, heightmapResolution - 1), size.y, size.z / Mathf.Max(1, heightmapResolution - 1));

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            var result = new float[height, width];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++) result[j, i] = heights[yBase + j, xBase + i];
            return result;
        }

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            for (int j = 0; j < values.GetLength(0); j++)
                for (int i = 0; i < values.GetLength(1); i++) heights[yBase + j, xBase + i] = values[j, i];
        }

        public void SetHeightsDelayLOD(int xBase, int yBase, float[,] values) => SetHeights(xBase, yBase, values);
        public void SyncHeightmap() { }
    }
}
