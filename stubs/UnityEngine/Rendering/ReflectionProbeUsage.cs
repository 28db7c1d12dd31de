// Stand-in for UnityEngine.Rendering.ReflectionProbeUsage (engine stand-in, not the engine's code).
namespace UnityEngine.Rendering
{
    public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
}
