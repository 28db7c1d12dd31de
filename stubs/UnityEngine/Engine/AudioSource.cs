// Stand-in for UnityEngine.AudioSource: keeps its clip and settings and whether it plays; no sound is made (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool playing;
        private bool paused;

        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        [field: SerializeField] public float time { get; set; }

        public void Play() { playing = true; paused = false; time = 0f; }
        public void Stop() { playing = false; paused = false; }

        internal override void OnBecameActive()
        {
            bool first = !awakened;
            base.OnBecameActive();
            if (first && playOnAwake && clip != null && enabled) Play();
        }
    }
}
