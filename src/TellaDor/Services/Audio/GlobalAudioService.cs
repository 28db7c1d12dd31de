/*
 * Wraps the AkSoundEngine calls used by the scene managers: posting and stopping events, states,
 * switches, RTPC values and auxiliary sends. GlobalInitialization loads up to two banks named in
 * configuration and applies the configured master volume. It also hooks the locution service, so
 * the master volume switches to the locution volume while speech plays and back afterwards.
 * PlayEvent and StopEvent do nothing until a bank load has succeeded, and Dispose stops all
 * sounds, unloads the banks and unhooks the locution events.
 */
using System;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio
{
    public class GlobalAudioService : MonoBehaviour, IGlobalAudioService
    {
        [Inject] private Configuration.IConfiguration configuration;
        [Inject] private Locutions.IGlobalLocutionService globalLocutionService;
        private string _audioBank;
        private string _commonAudioBank;

        private float _locutionVolume;
        private float _volumeMaster;
        public string ServiceName => GetType().Name;
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        
        private bool bankLoaded = false;
        private string currentLoadedBank = string.Empty;
        
        public void GlobalInitialization()
        {
            // A bank loads only when configuration supplied a non-null name. The common bank goes
            // first, so when both succeed CurrentAudioBank reports the product bank.
            configuration.TryGetValue("Product_CommonAudiobank", out _commonAudioBank);
            if(ObjectUtil.IsNotNull(_commonAudioBank))
                LoadBank(_commonAudioBank);

            configuration.TryGetValue("Product_Audiobank", out _audioBank);
            if (ObjectUtil.IsNotNull(_audioBank))
                LoadBank(_audioBank);
            // Both volumes are stored because the speech handlers swap the MasterVolume parameter
            // between them.
            configuration.TryGetValue("Configuration_LocutionVolume", out _locutionVolume);
            configuration.TryGetValue("Configuration_VolumeMaster", out _volumeMaster);
            SetMasterVolume(_volumeMaster);

            globalLocutionService.OnSpeakStarted += OnSpeakStarted;
            globalLocutionService.OnSpeakCompleted += OnSpeakCompleted;
            
            // Readiness is raised only after banks and volume are set, so listeners may post
            // sounds right away.
            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady)) OnServiceReady(this);
        }

        public void Dispose()
        {
            AkSoundEngine.StopAll();
            if (ObjectUtil.IsNotNull(_commonAudioBank))
                UnloadBank(_commonAudioBank);
            if (ObjectUtil.IsNotNull(_audioBank))
                UnloadBank(_audioBank);
            
            globalLocutionService.OnSpeakStarted -= OnSpeakStarted;
            globalLocutionService.OnSpeakCompleted -= OnSpeakCompleted;
        }

        private void LoadBank(string bank)
        {
            // A success sets the shared flag whichever bank it was, and a failed load changes
            // nothing.
            if (AkSoundEngine.LoadBank(bank, AkSoundEngine.AK_DEFAULT_POOL_ID, out uint _) == AKRESULT.AK_Success)
            {
                bankLoaded = true;
                currentLoadedBank = bank;
            }
        }

        private void UnloadBank(string bank)
        {
            if (bankLoaded)
                AkBankManager.UnloadBank(bank);
        }

        public string CurrentAudioBank()
        {
            return currentLoadedBank;
        }

        public PlayingAudioId PlayEvent(AudioID audio, GameObject go)
        {
            // Returns null when no bank is loaded, so callers must accept a null PlayingAudioId.
            return IsBankLoaded() ? new PlayingAudioId(AkSoundEngine.PostEvent((audio.Name), go)) : null;
        }
        public PlayingAudioId PlayEvent(string audio, GameObject go)
        {
            return IsBankLoaded() ? new PlayingAudioId(AkSoundEngine.PostEvent((audio), go)) : null;
        }
        public PlayingAudioId PlayEventWithCallback(string audio, GameObject go, AkCallbackManager.EventCallback callback)
        {
            // Posts even with no bank loaded, and requests a callback when the event ends; no
            // cookie is passed.
            return new PlayingAudioId(AkSoundEngine.PostEvent((audio), go, (uint)AkCallbackType.AK_EndOfEvent, callback, null));   
        }
        

        /// <summary>
        /// Ignored when no bank is loaded; otherwise id must be non-null, because its Id is read.
        /// </summary>
        public void StopEvent(PlayingAudioId id)
        {
            // Security check.
            if (!bankLoaded) return;
            AkSoundEngine.StopPlayingID(id.Id);
        }

        public void StopAll()
        {
            AkSoundEngine.StopAll();
        }

        public void SetState(AudioGroupID state)
        {
            AkSoundEngine.SetState(state.GroupName, state.Name);
        }
        public void SetSwitch(AudioGroupID state, GameObject go)
        {
            AkSoundEngine.SetSwitch(state.GroupName, state.Name, go);
        }
        public void SetSwitch(string group, string state, GameObject go)
        {
            AkSoundEngine.SetSwitch(group, state, go);
        }
        public void SetValue(AudioID variable, float value)
        {
            AkSoundEngine.SetRTPCValue(variable.Name, value);
        }
        public void SetValue(AudioID variable, float value, GameObject go)
        {
            AkSoundEngine.SetRTPCValue(variable.Name, value, go);
        }

        public void SetAuxiliarySend(AudioGroupID auxiliary, float setValue, GameObject go)
        {
            AkAuxSendArray sends = new AkAuxSendArray();
            // The auxiliary bus is named by auxiliary.Id, so an AudioGroupID built only from names
            // sends to id 0. setValue is the send level.
            sends.Add(auxiliary.Id, setValue);
            
            AkSoundEngine.SetGameObjectAuxSendValues(go, sends, (uint) sends.Count());
        }

        public bool IsBankLoaded()
        {
            return bankLoaded;
        }

        private void SetMasterVolume(float volume)
        {
            // Set without a game object, so the value applies globally.
            SetValue(AudioConstants.Parameters.MasterVolume, volume);
        }

        /// <summary>
        /// Virtual so a subclass can replace the volume swap; the machinery service suspends and
        /// wakes the whole engine instead.
        /// </summary>
        protected virtual void OnSpeakStarted()
        {
            SetMasterVolume(_locutionVolume);
        }
        protected virtual void OnSpeakCompleted()
        {
            SetMasterVolume(_volumeMaster);
        }
    }
}
