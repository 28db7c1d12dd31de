namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Samples across tile edges. Neighbouring terrains share their edge samples: the last column
    /// of a terrain is the first column of its right neighbour (top is +z, right is +x).
    /// </summary>
    public static class NeighbourUtils
    {
        /// <summary>
        /// The terrains holding one sample: this terrain and up to three neighbours that share it.
        /// </summary>
        public struct AffectedNeighbours
        {
            public DeformableTerrain terrain, terrain1, terrain2, terrain3;
            public int sampleX, sampleZ, sample1X, sample1Z, sample2X, sample2Z, sample3X, sample3Z;
        }

        public static bool CanAffectNeighbours(ref DeformableTerrain.SizeDataStruct sizes, int sampleX, int sampleZ)
        {
            return sampleX == 0 || sampleZ == 0 || sampleX == sizes.NumSamplesX - 1 || sampleZ == sizes.NumSamplesZ - 1;
        }

        public static AffectedNeighbours GetAffectedNeighbours(DeformableTerrain terrain, ref DeformableTerrain.SizeDataStruct sizes, ref DeformableTerrain.NeighbourDataStruct neighbours, int sampleX, int sampleZ)
        {
            int lastX = sizes.NumSamplesX - 1, lastZ = sizes.NumSamplesZ - 1;
            // Side of the shared edge: -1 left/bottom, 1 right/top, 0 none.
            int dx = sampleX == 0 ? -1 : sampleX == lastX ? 1 : 0;
            int dz = sampleZ == 0 ? -1 : sampleZ == lastZ ? 1 : 0;
            int otherX = sampleX - dx * lastX, otherZ = sampleZ - dz * lastZ;
            var result = new AffectedNeighbours { terrain = terrain, sampleX = sampleX, sampleZ = sampleZ };
            if (dx != 0)
            {
                result.terrain1 = Get(ref neighbours, dx, 0);
                result.sample1X = otherX;
                result.sample1Z = sampleZ;
            }
            if (dz != 0)
            {
                result.terrain2 = Get(ref neighbours, 0, dz);
                result.sample2X = sampleX;
                result.sample2Z = otherZ;
            }
            if (dx != 0 && dz != 0)
            {
                result.terrain3 = Get(ref neighbours, dx, dz);
                result.sample3X = otherX;
                result.sample3Z = otherZ;
            }
            return result;
        }

        /// <summary>
        /// True for an edge sample that the right or top neighbour also holds.
        /// </summary>
        public static bool IsAffectingTopOrRightNeighbours(ref DeformableTerrain.SizeDataStruct sizes, ref DeformableTerrain.NeighbourDataStruct neighbours, int sampleX, int sampleZ)
        {
            return (sampleX == sizes.NumSamplesX - 1 && neighbours.RightTerrain != null) || (sampleZ == sizes.NumSamplesZ - 1 && neighbours.TopTerrain != null);
        }

        /// <summary>
        /// False for a sample inside the terrain. Otherwise gives the neighbour in its direction
        /// (null if none) and turns the sample into that neighbour's coordinates.
        /// </summary>
        public static bool GetNeighbourFromSample(ref DeformableTerrain.SizeDataStruct sizes, ref DeformableTerrain.NeighbourDataStruct neighbours, ref int sampleX, ref int sampleZ, out DeformableTerrain neighbour)
        {
            int lastX = sizes.NumSamplesX - 1, lastZ = sizes.NumSamplesZ - 1;
            int dx = sampleX < 0 ? -1 : sampleX > lastX ? 1 : 0;
            int dz = sampleZ < 0 ? -1 : sampleZ > lastZ ? 1 : 0;
            neighbour = null;
            if (dx == 0 && dz == 0)
                return false;
            sampleX -= dx * lastX;
            sampleZ -= dz * lastZ;
            neighbour = Get(ref neighbours, dx, dz);
            return true;
        }

        private static DeformableTerrain Get(ref DeformableTerrain.NeighbourDataStruct n, int dx, int dz)
        {
            if (dz == 0) return dx < 0 ? n.LeftTerrain : n.RightTerrain;
            if (dx == 0) return dz < 0 ? n.BottomTerrain : n.TopTerrain;
            if (dz > 0) return dx < 0 ? n.TopLeftTerrain : n.TopRightTerrain;
            return dx < 0 ? n.BottomLeftTerrain : n.BottomRightTerrain;
        }
    }
}
