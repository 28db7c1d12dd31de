namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Depth of the deformable snow: none, 15, 30 or 40 cm.
    /// </summary>
    public enum ThicknessSnowMode
    {
        Snow0,
        Snow15,
        Snow30,
        Snow40
    }
}
