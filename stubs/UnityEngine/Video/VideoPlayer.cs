// Stand-in for UnityEngine.Video.VideoPlayer: keeps its url and target texture; decodes nothing (engine stand-in, not the engine's code).
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        [field: SerializeField] public string url { get; set; } = "";
        [field: SerializeField] public RenderTexture targetTexture { get; set; }
    }
}
