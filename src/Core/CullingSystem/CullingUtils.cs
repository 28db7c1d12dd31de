namespace Core.CullingSystem
{
    public static class CullingUtils
    {
        /// <summary>
        /// True when level is the same band as reference or a nearer one.
        /// </summary>
        public static bool IsCloserOrEqual(LodLevel level, LodLevel reference)
        {
            return level <= reference;
        }
    }
}
