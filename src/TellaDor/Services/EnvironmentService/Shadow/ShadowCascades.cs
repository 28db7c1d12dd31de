namespace TellaDor.Services.EnvironmentService.Shadow
{
    /// <summary>
    /// Number of shadow cascades, as QualitySettings.shadowCascades takes it.
    /// </summary>
    public enum ShadowCascades
    {
        NoCascades = 1,
        TwoCascades = 2,
        FourCascades = 4
    }
}
