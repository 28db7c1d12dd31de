namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The road snow depth presets: 0, 0.15, 0.30 and 0.40.
    /// </summary>
    public enum ThicknessSnowMode
    {
        Snow0,
        Snow15,
        Snow30,
        Snow40
    }
}
