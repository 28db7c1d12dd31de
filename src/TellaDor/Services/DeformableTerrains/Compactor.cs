using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// The void ratio of each sample's top compactionDepth of soil. A compactor modifier pressing
    /// a sample lowers it by its penetration (at least minimumDistanceOnContact) as far as the
    /// voids allow; the soil's solids stay, so the void ratio falls.
    /// </summary>
    public class Compactor
    {
        private readonly DeformableTerrain _terrain;
        private readonly SampleData<float> _voidRatios;
        private readonly DeformableTerrain.SetVoidRatioOperation _voidRatio = new DeformableTerrain.SetVoidRatioOperation();
        private readonly DeformableTerrain.SetHeightOffsetOperation _heightOffset = new DeformableTerrain.SetHeightOffsetOperation();

        public Compactor(DeformableTerrain terrain, float initialVoidRatio)
        {
            _terrain = terrain;
            _voidRatios = new SampleData<float>(terrain.SizeData.NumSamplesX, terrain.SizeData.NumSamplesZ);
            for (int i = 0; i < _voidRatios.Data.Length; i++)
                _voidRatios.Data[i] = initialVoidRatio;
        }

        public float GetVoidRatio(int sampleX, int sampleZ) => _voidRatios[sampleX, sampleZ];

        public void SetVoidRatio(int sampleX, int sampleZ, float voidRatio) => _voidRatios[sampleX, sampleZ] = voidRatio;

        /// <summary>
        /// The void ratio after the sample goes from oldHeight to newHeight (normalized heights):
        /// the solids of the compacted depth now fill a thinner layer.
        /// </summary>
        public static float CalculateNewVoidRatio(DeformableTerrain terrain, int sampleX, int sampleZ, float newHeight, float oldHeight)
        {
            float maxHeight = terrain.SizeData.MaxSizeY;
            float depth = Mathf.Min(terrain.compactionDepth, oldHeight * maxHeight);
            float voidRatio = terrain._compactor.GetVoidRatio(sampleX, sampleZ);
            float layer = depth - (oldHeight - newHeight) * maxHeight;
            if (depth <= 0)
                return voidRatio;
            if (layer <= 0)
                return 0;
            return Mathf.Clamp(1 - depth * (1 - voidRatio) / layer, 0, terrain.maximumVoidRatio);
        }

        public void OnContact(TerrainModifier modifier, Collision collision)
        {
            ref var sizes = ref _terrain.SizeData;
            foreach (ContactPoint contact in collision.contacts)
            {
                _terrain.GetSampleFromPosition(contact.point.x, contact.point.z, out int x, out int z, out _, out _);
                if (x < 0 || z < 0 || x >= sizes.NumSamplesX || z >= sizes.NumSamplesZ)
                    continue;

                float height = _terrain.GetNewHeight(x, z, false);
                float press = Mathf.Max(height + _terrain.transform.position.y - contact.point.y, _terrain.minimumDistanceOnContact);
                press = Mathf.Min(press, Mathf.Min(_terrain.compactionDepth, height) * GetVoidRatio(x, z));
                if (press <= 0)
                    continue;

                var data = new TerrainSetOperationData(x, z, press, false, DeformableTerrain.SampleStatus.None, false);
                ITerrainSetOperation operation = _voidRatio;
                _terrain.ExecuteSetOperation(ref operation, ref data);
                data = new TerrainSetOperationData(x, z, -press, false, DeformableTerrain.SampleStatus.None, false);
                operation = _heightOffset;
                _terrain.ExecuteSetOperation(ref operation, ref data);
            }
        }
    }
}
