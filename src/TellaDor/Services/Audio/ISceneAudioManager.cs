namespace TellaDor.Services.Audio
{
    /// <summary>
    /// A scene audio manager: it joins the scene flow and is started and stopped by the scene
    /// audio service.
    /// </summary>
    public interface ISceneAudioManager : IInitializeInScene
    {
        void Init();
        void Finish();
    }
}
