// Stand-in for UnityEngine.Video.VideoClip (engine stand-in, not the engine's code).
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
    }
}
