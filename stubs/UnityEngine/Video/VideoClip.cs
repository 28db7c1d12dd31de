// Stand-in for UnityEngine.Video.VideoClip (engine stand-in, not the engine's code).
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public string originalPath { get; set; } = "";
        public double length { get; set; }
        public double frameRate { get; set; } = 30;
        public ulong frameCount { get; set; }
        public uint width { get; set; }
        public uint height { get; set; }
    }
}
