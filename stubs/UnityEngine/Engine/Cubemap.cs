// Stand-in for UnityEngine.Cubemap (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class Cubemap : Texture
    {
        public Cubemap(int width, TextureFormat format, bool mipmap) { this.width = width; height = width; }
    }
}
