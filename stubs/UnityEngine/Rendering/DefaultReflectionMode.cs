// Stand-in for UnityEngine.Rendering.DefaultReflectionMode (engine stand-in, not the engine's code).
namespace UnityEngine.Rendering
{
    public enum DefaultReflectionMode { Skybox, Custom }
}
