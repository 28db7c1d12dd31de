// Stand-in for UnityEngine.TerrainData: a height grid and size that keep what is set (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class TerrainData : Object
    {
        private float[,] heights = new float[33, 33];

        public int heightmapResolution
        {
            get => heights.GetLength(0);
            set { int n = Mathf.Max(1, value); heights = new float[n, n]; }
        }
        public int heightmapWidth => heightmapResolution;
        public int heightmapHeight => heightmapResolution;
        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
        public Vector3 heightmapScale => new Vector3(size.x / Mathf.Max(1, heightmapResolution - 1), size.y, size.z / Mathf.Max(1, heightmapResolution - 1));
        public int alphamapResolution { get; set; } = 512;
        public int alphamapWidth => alphamapResolution;
        public int alphamapHeight => alphamapResolution;
        public int alphamapLayers => terrainLayers.Length;
        public TerrainLayer[] terrainLayers { get; set; } = new TerrainLayer[0];
        public float wavingGrassStrength { get; set; } = 0.5f;
        public float wavingGrassAmount { get; set; } = 0.5f;
        public float wavingGrassSpeed { get; set; } = 0.5f;
        public Color wavingGrassTint { get; set; } = Color.white;
        public Bounds bounds => new Bounds(size * 0.5f, size);

        public float GetHeight(int x, int y) => heights[Mathf.Clamp(y, 0, heightmapResolution - 1), Mathf.Clamp(x, 0, heightmapResolution - 1)] * size.y;

        public float GetInterpolatedHeight(float x, float y)
        {
            int n = heightmapResolution - 1;
            float fx = Mathf.Clamp01(x) * n, fy = Mathf.Clamp01(y) * n;
            int x0 = (int)fx, y0 = (int)fy, x1 = Mathf.Min(x0 + 1, n), y1 = Mathf.Min(y0 + 1, n);
            float tx = fx - x0, ty = fy - y0;
            float a = Mathf.Lerp(heights[y0, x0], heights[y0, x1], tx);
            float b = Mathf.Lerp(heights[y1, x0], heights[y1, x1], tx);
            return Mathf.Lerp(a, b, ty) * size.y;
        }

        public Vector3 GetInterpolatedNormal(float x, float y) => Vector3.up;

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
