// Stand-in for UnityEngine.MeshRenderer (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
