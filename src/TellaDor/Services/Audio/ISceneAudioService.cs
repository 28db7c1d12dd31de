namespace TellaDor.Services.Audio
{
    /// <summary>
    /// The scene's audio service: the managers register with it to be initialized and finished.
    /// </summary>
    public interface ISceneAudioService : ISceneService
    {
        void RegisterManager(Managers.BaseAudioManager manager);
    }
}
