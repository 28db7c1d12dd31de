namespace Core.CullingSystem
{
    /// <summary>
    /// Sample points of a volume: Center 1, CenterXZ 5, Full 7, Double 15 (see VolumePrecisionUtils).
    /// </summary>
    public enum VolumePrecision
    {
        Center,
        CenterXZ,
        Full,
        Double
    }
}
