// Stand-in for UnityEngine.AudioSettings: a kept configuration; Reset applies it and raises OnAudioConfigurationChanged(false) (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class AudioSettings
    {
        public delegate void AudioConfigurationChangeHandler(bool deviceWasChanged);

        private static AudioConfiguration config = new AudioConfiguration { speakerMode = AudioSpeakerMode.Stereo, sampleRate = 48000, dspBufferSize = 1024, numRealVoices = 32, numVirtualVoices = 512 };

        public static event AudioConfigurationChangeHandler OnAudioConfigurationChanged;

        public static AudioConfiguration GetConfiguration() => config;

        /// <summary>
        /// Always returns true and keeps the configuration as given, while Unity returns false when
        /// the audio system fails to reset.
        /// </summary>
        public static bool Reset(AudioConfiguration config)
        {
            AudioSettings.config = config;
            OnAudioConfigurationChanged?.Invoke(false);
            return true;
        }
    }

    public struct AudioConfiguration
    {
        public AudioSpeakerMode speakerMode;
        public int dspBufferSize;
        public int sampleRate;
        public int numRealVoices;
        public int numVirtualVoices;
    }

    public enum AudioSpeakerMode { Mono = 1, Stereo = 2, Quad = 3, Surround = 4, Mode5point1 = 5, Mode7point1 = 6, Prologic = 7 }
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }
}
