namespace Core.CullingSystem
{
    /// <summary>
    /// Distance band of a culling group event (its currentDistance), nearest first.
    /// </summary>
    public enum LodLevel
    {
        Invalid,
        VeryNear,
        Near,
        MidNear,
        Mid,
        MidFar,
        Far,
        VeryFar
    }
}
