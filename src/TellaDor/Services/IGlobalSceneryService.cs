namespace TellaDor.Services
{
    /// <summary>
    /// Loads the scenery scenes for the whole program.
    /// </summary>
    public interface IGlobalSceneryService : IGlobalService
    {
    }
}
