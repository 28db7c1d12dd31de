using UnityEngine;

namespace TellaDor.Services.Audio
{
    /// <summary>
    /// The global Wwise service: loads the banks, posts events and sets switches, states and
    /// RTPC values for the scene's audio managers.
    /// </summary>
    public interface IGlobalAudioService : IGlobalService
    {
        void Dispose();
        string CurrentAudioBank();
        PlayingAudioId PlayEvent(AudioID audio, GameObject go);
        PlayingAudioId PlayEvent(string audio, GameObject go);
        PlayingAudioId PlayEventWithCallback(string audio, GameObject go, AkCallbackManager.EventCallback callback);
        void StopEvent(PlayingAudioId id);
        void StopAll();
        void SetState(AudioGroupID state);
        void SetSwitch(AudioGroupID state, GameObject go);
        void SetSwitch(string group, string state, GameObject go);
        void SetValue(AudioID variable, float value);
        void SetValue(AudioID variable, float value, GameObject go);
        void SetAuxiliarySend(AudioGroupID auxiliary, float setValue, GameObject go);
        bool IsBankLoaded();
    }
}
