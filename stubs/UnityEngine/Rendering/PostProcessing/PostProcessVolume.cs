// Stand-in for UnityEngine.Rendering.PostProcessing.PostProcessVolume: keeps its shared profile (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile sharedProfile;
    }
}
