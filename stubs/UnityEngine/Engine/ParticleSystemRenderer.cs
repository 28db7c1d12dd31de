// Stand-in for UnityEngine.ParticleSystemRenderer (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class ParticleSystemRenderer : Renderer
    {
        public Mesh mesh { get; set; }
        public Material trailMaterial { get; set; }
        public float minParticleSize { get; set; }
        public float maxParticleSize { get; set; } = 0.5f;
    }
}
