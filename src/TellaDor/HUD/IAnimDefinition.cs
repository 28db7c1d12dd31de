namespace TellaDor.HUD
{
    /// <summary>
    /// A sprite animation of the HUD: the frames prefix+minValue .. prefix+maxValue of an atlas,
    /// each shown frameSeconds.
    /// </summary>
    public interface IAnimDefinition
    {
        string spritePrefix { get; }
        float frameSeconds { get; }
        int minValue { get; }
        int maxValue { get; }
    }
}
