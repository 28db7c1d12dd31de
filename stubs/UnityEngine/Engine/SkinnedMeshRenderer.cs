// Stand-in for UnityEngine.SkinnedMeshRenderer: keeps its mesh (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        [field: SerializeField] public Mesh sharedMesh { get; set; }
    }
}
