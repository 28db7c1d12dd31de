namespace TellaDor.Services
{
    /// <summary>
    /// Scene service that runs the culling system for the scene.
    /// </summary>
    public interface ICullingService : ISceneService
    {
    }
}
