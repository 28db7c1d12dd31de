// Stand-in for UnityEngine.Rendering.CopyTextureSupport (engine stand-in, not the engine's code).
namespace UnityEngine.Rendering
{
    [System.Flags]
    public enum CopyTextureSupport { None = 0, Basic = 1, Copy3D = 2, DifferentTypes = 4, TextureToRT = 8, RTToTexture = 16 }
}
