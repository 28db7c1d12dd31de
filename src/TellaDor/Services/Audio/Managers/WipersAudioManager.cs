namespace TellaDor.Services.Audio.Managers
{
    /// <summary>
    /// The wipers' sound. Its duration, the length in seconds of one sweep's sound, is tuned from
    /// the debugger's audio window.
    /// </summary>
    public class WipersAudioManager : BaseAudioManager
    {
        public float duration = 1f;
    }
}
