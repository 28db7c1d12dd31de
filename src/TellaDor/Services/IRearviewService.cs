using TellaDor.Dynadvert.Services;

namespace TellaDor.Services
{
    /// <summary>
    /// Scene service of the rear-view mirrors.
    /// </summary>
    public interface IRearviewService : ISceneService
    {
        RearviewConfiguration GetConfigurations();
    }
}
