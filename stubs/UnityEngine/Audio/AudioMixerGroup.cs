// Stand-in for UnityEngine.Audio.AudioMixerGroup (engine stand-in, not the engine's code).
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }
}
