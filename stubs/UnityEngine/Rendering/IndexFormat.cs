// Stand-in for UnityEngine.Rendering.IndexFormat (engine stand-in, not the engine's code).
namespace UnityEngine.Rendering
{
    public enum IndexFormat { UInt16, UInt32 }
}
