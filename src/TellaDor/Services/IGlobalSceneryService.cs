namespace TellaDor.Services
{
    /// <summary>
    /// Loads the sceneries of the exercises.
    /// </summary>
    public interface IGlobalSceneryService : IGlobalService
    {
    }
}
