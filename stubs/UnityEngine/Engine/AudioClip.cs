// Stand-in for UnityEngine.AudioClip: a named clip with length and sample data that is kept (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float[] data = new float[0];

        private AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length => frequency == 0 ? 0f : (float)samples / frequency;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public bool loadInBackground => false;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool GetData(float[] target, int offsetSamples)
        {
            for (int i = 0; i < target.Length && offsetSamples * channels + i < data.Length; i++) target[i] = data[offsetSamples * channels + i];
            return true;
        }

        public bool SetData(float[] source, int offsetSamples)
        {
            for (int i = 0; i < source.Length && offsetSamples * channels + i < data.Length; i++) data[offsetSamples * channels + i] = source[i];
            return true;
        }

        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;
    }

    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
}
