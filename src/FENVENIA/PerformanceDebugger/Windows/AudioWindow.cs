/*
 * Debug window for the audio setup. Each frame it shows the output speaker mode as clickable
 * buttons, the current bank from the injected audio service, the audio managers found in the
 * scene, test play and stop buttons, and an editable wiper sound duration. Speaker-mode clicks and
 * output device changes both go through AudioSettings.Reset, which restarts Unity's audio with the
 * changed configuration. The manager list and the wiper manager are looked up lazily, so both
 * start out empty.
 */
using System.Collections.Generic;
using System.Globalization;
using Simulator.Utils;
using TellaDor.Services.Audio;
using TellaDor.Services.Audio.Managers;
using UnityEngine;
using Zenject;
using EnumUtils = Simulator.Utils.EnumUtils;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class AudioWindow : BaseWindow
    {
        [Inject]
        private IGlobalAudioService audioService;
        /// <summary>
        /// Stays empty until the Find Managers button fills it; the window never searches on its
        /// own.
        /// </summary>
        private List<BaseAudioManager> managers = new List<BaseAudioManager>();
        private Vector2 scroll = Vector2.zero;
        /// <summary>
        /// Looked up on the first draw while it is null; see PrintWiperManager.
        /// </summary>
        private WipersAudioManager wipersManager;

        protected override Vector2 WindowSize()
        {
            return new Vector2(250, 800);
        }

        protected override void DoStart()
        {
            // Subscribed so that a change of output device gets the small DSP buffer reapplied;
            // see OnAudioConfigurationChanged.
            AudioSettings.OnAudioConfigurationChanged += OnAudioConfigurationChanged;

            gameObject.GetOrAddComponent<AkAudioListener>();

            // FindObjectsOfType also counts the listener just added here, so a count above one
            // means another Wwise listener already exists and this one is removed, leaving a
            // single listener.
            if (FindObjectsOfType<AkAudioListener>().Length > 1 && GetComponent<AkAudioListener>() != null)
                Destroy(GetComponent<AkAudioListener>());
        }

        protected override void PrintWindow()
        {
            PrintSpeakerMode();
            PrintCurrentBank();
            PrintManagers();
            PrintWiperManager();
        }

        private void PrintWiperManager()
        {
            // While no manager is known, this frame only searches the scene and draws nothing. The
            // field appears on the next frame if one was found; otherwise the search repeats every
            // frame.
            if (wipersManager == null)
            {
                wipersManager = FindObjectOfType<WipersAudioManager>();
                return;
            }

            GUILayout.BeginHorizontal();
            GUILayout.Label("Wiper Duration: ");
            // The text is rebuilt from the current duration each frame with invariant culture, so
            // only text that parses as a float is written back; anything else leaves the duration
            // unchanged.
            if (float.TryParse(GUILayout.TextField(wipersManager.duration.ToString(CultureInfo.InvariantCulture)),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out var duration))
                wipersManager.duration = duration;
            GUILayout.EndHorizontal();
        }

        private void PrintManagers()
        {
            scroll = GUILayout.BeginScrollView(scroll);

            foreach (var manager in managers)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(manager.GetType().Name);
                GUILayout.EndHorizontal();
            }

            GUILayout.EndScrollView();
            GUILayout.BeginHorizontal();

            if (GUILayout.Button("Find Managers")) FindAudioManagers();

            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();

            if (GUILayout.Button("Play Sound")) audioService.PlayEvent(AudioConstants.Event.Test_On, gameObject);

            if (GUILayout.Button("Stop Sound")) audioService.PlayEvent(AudioConstants.Event.Test_Off, gameObject);

            GUILayout.EndHorizontal();
        }

        private void FindAudioManagers()
        {
            managers.Clear();
            managers.AddRange(FindObjectsOfType<BaseAudioManager>());
        }

        private void PrintCurrentBank()
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Current Bank: " + audioService.CurrentAudioBank());
            GUILayout.EndHorizontal();
        }

        private static void PrintSpeakerMode()
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Speaker mode");
            GUILayout.EndHorizontal();

            var audioConfig = AudioSettings.GetConfiguration();

            foreach (var speakerMode in Simulator.Utils.EnumUtils.GetValues<AudioSpeakerMode>())
            {
                GUILayout.BeginHorizontal();

                // The previous tint is saved and restored after the button, so only the active
                // mode's button is drawn green.
                var color = GUI.backgroundColor;

                if (audioConfig.speakerMode == speakerMode) GUI.backgroundColor = Color.green;

                if (GUILayout.Button(speakerMode.ToString()))
                {
                    audioConfig.speakerMode = speakerMode;
                    // Reset restarts audio output with the chosen mode; the configuration read
                    // above the loop is reused for every button.
                    AudioSettings.Reset(audioConfig);
                }

                GUI.backgroundColor = color;

                GUILayout.EndHorizontal();
            }
        }

        private void OnAudioConfigurationChanged(bool deviceWasChanged)
        {
            // Only device changes are handled. A Reset made from script reports false here and
            // returns, so the Reset below does not retrigger this handler.
            if (!deviceWasChanged) return;

            var audioConfig = AudioSettings.GetConfiguration();
            audioConfig.dspBufferSize = 64;
            AudioSettings.Reset(audioConfig);
        }
    }
}
