// Stand-in for UnityEngine.Video.VideoPlayer: keeps its source, target and play state; decodes nothing (engine stand-in, not the engine's code).
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        private bool playing, paused, prepared;

        [field: SerializeField] public VideoSource source { get; set; }
        [field: SerializeField] public string url { get; set; } = "";
        [field: SerializeField] public VideoClip clip { get; set; }
        [field: SerializeField] public VideoRenderMode renderMode { get; set; } = VideoRenderMode.MaterialOverride;
        [field: SerializeField] public RenderTexture targetTexture { get; set; }
        [field: SerializeField] public Camera targetCamera { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        [field: SerializeField] public bool isLooping { get; set; }
        [field: SerializeField] public bool waitForFirstFrame { get; set; } = true;
        [field: SerializeField] public bool skipOnDrop { get; set; } = true;
        [field: SerializeField] public float playbackSpeed { get; set; } = 1f;
        [field: SerializeField] public VideoAudioOutputMode audioOutputMode { get; set; }
        public double time { get; set; }
        public long frame { get; set; }
        public double length => clip != null ? clip.length : 0;
        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        public bool isPrepared => prepared;
        public Texture texture => targetTexture;

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        public void Prepare()
        {
            prepared = true;
            prepareCompleted?.Invoke(this);
        }

        public void Play()
        {
            if (!prepared) Prepare();
            bool wasPlaying = playing;
            playing = true;
            paused = false;
            if (!wasPlaying) started?.Invoke(this);
        }

        public void Pause() { if (playing) paused = true; }
        public void Stop() { playing = false; paused = false; prepared = false; time = 0; frame = 0; }
        public void SetDirectAudioMute(ushort trackIndex, bool mute) { }
        public void SetDirectAudioVolume(ushort trackIndex, float volume) { }
    }

    public enum VideoSource { VideoClip, Url }
    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }
    public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }
}
