namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The vehicle lights that change the fog density.
    /// </summary>
    public enum TDensityFog
    {
        ANTIFOG,
        BEAM,
        DIP
    }
}
