// Stand-in for UnityEngine.AudioClip: a named clip with its sample count, channels and frequency (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float[] data = new float[0];

        private AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }
    }
}
