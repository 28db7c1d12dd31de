// Stand-in for UnityEngine.Texture: size and sampling settings, kept as set (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
    }
}
