// Stand-in for UnityEngine.Rendering.PostProcessing.PostProcessVolume: keeps its profile and blending settings (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile sharedProfile;
        public bool isGlobal;
        public float blendDistance;
        public float weight = 1f;
        public float priority;
        private PostProcessProfile instance;

        /// <summary>The volume's own copy of the shared profile, made on first use.</summary>
        public PostProcessProfile profile
        {
            get
            {
                if (instance == null && sharedProfile != null) instance = Instantiate(sharedProfile);
                return instance;
            }
            set => instance = value;
        }

        public bool HasInstantiatedProfile() => instance != null;
    }
}
