// Stand-in for UnityEngine.ParticleSystemRenderer (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class ParticleSystemRenderer : Renderer
    {
        [field: SerializeField] public Mesh mesh { get; set; }
        [field: SerializeField] public Material trailMaterial { get; set; }
        [field: SerializeField] public float minParticleSize { get; set; }
        [field: SerializeField] public float maxParticleSize { get; set; } = 0.5f;
    }
}
