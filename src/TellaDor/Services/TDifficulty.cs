namespace TellaDor.Services
{
    /// <summary>
    /// How hard a traffic hazard is to avoid; the nearer it appears, the harder.
    /// </summary>
    public enum TDifficulty
    {
        Easy,
        Medium,
        Hard
    }
}
