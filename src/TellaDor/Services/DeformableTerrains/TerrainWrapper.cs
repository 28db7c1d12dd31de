using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// The heightmap of the terrain on this object, normalized to 0..1 of its maximum height.
    /// Changes go to a second buffer (the new heights) and reach the terrain data, which its
    /// collider shares, on UpdateCollider; SwapHeightBuffers then makes them the current heights.
    /// </summary>
    [RequireComponent(typeof(Terrain))]
    public class TerrainWrapper : MonoBehaviour
    {
        private TerrainData _data;
        private float[,] _heights;
        private float[,] _newHeights;
        private float[,] _initialHeights;

        void Awake()
        {
            _data = GetComponent<Terrain>().terrainData;
            int n = _data.heightmapResolution;
            _initialHeights = _data.GetHeights(0, 0, n, n);
            _heights = (float[,])_initialHeights.Clone();
            _newHeights = (float[,])_initialHeights.Clone();
        }

        public int GetWidthResolution() => _data.heightmapResolution;
        public int GetHeightResolution() => _data.heightmapResolution;
        public float GetSampleSizeX() => _data.heightmapScale.x;
        public float GetSampleSizeZ() => _data.heightmapScale.z;
        public float GetMaxHeight() => _data.size.y;

        public float GetHeight(int sampleX, int sampleZ) => _heights[sampleZ, sampleX];
        public float GetNewHeight(int sampleX, int sampleZ) => _newHeights[sampleZ, sampleX];
        public void SetHeight(int sampleX, int sampleZ, float height) => _newHeights[sampleZ, sampleX] = height;

        /// <summary>
        /// The terrain's whole volume in world space, up to its maximum height.
        /// </summary>
        public Bounds GetMaximumBounds()
        {
            return new Bounds(transform.position + _data.size * 0.5f, _data.size);
        }

        /// <summary>
        /// The ground's extent in the terrain's space, from its lowest to its highest sample.
        /// </summary>
        public Bounds GetBounds()
        {
            float min = float.MaxValue, max = float.MinValue;
            foreach (float height in _heights)
            {
                min = Mathf.Min(min, height);
                max = Mathf.Max(max, height);
            }
            var bounds = new Bounds();
            bounds.SetMinMax(new Vector3(0, min * _data.size.y, 0), new Vector3(_data.size.x, max * _data.size.y, _data.size.z));
            return bounds;
        }

        public void UpdateCollider(float delay)
        {
            _data.SetHeightsDelayLOD(0, 0, _newHeights);
        }

        public void SwapHeightBuffers()
        {
            System.Array.Copy(_newHeights, _heights, _heights.Length);
        }

        public void UpdateLODandVegetation()
        {
            _data.SyncHeightmap();
        }

        public void Reset()
        {
            System.Array.Copy(_initialHeights, _heights, _heights.Length);
            System.Array.Copy(_initialHeights, _newHeights, _newHeights.Length);
            _data.SetHeights(0, 0, _initialHeights);
        }
    }
}
