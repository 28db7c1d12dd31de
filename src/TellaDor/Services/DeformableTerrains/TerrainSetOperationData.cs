namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// The sample a set operation works on, its value (a height, normalized or in world units)
    /// and, for status operations, the flag and whether it is set or cleared.
    /// </summary>
    public struct TerrainSetOperationData
    {
        public int sampleX;
        public int sampleZ;
        public float value;
        public bool normalized;
        public DeformableTerrain.SampleStatus statusFlag;
        public bool newStatus;

        public TerrainSetOperationData(int sampleX, int sampleZ, float value, bool normalized, DeformableTerrain.SampleStatus statusFlag, bool newStatus)
        {
            this.sampleX = sampleX;
            this.sampleZ = sampleZ;
            this.value = value;
            this.normalized = normalized;
            this.statusFlag = statusFlag;
            this.newStatus = newStatus;
        }
    }
}
