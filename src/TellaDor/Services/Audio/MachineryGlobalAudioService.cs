namespace TellaDor.Services.Audio
{
    /// <summary>
    /// Machinery builds suspend the whole sound engine during locutions instead of lowering the
    /// master RTPC.
    /// </summary>
    public class MachineryGlobalAudioService : GlobalAudioService
    {
        protected override void OnSpeakStarted()
        {
            // Suspends all audio, because it doesn't use the Music Audio Bus.
            AkSoundEngine.Suspend();
        }
        protected override void OnSpeakCompleted()
        {
            // Must pair with OnSpeakStarted, or audio stays suspended after the locution.
            AkSoundEngine.WakeupFromSuspend();
        }
    }
}
