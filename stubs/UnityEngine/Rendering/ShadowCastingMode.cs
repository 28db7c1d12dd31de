// Stand-in for UnityEngine.Rendering.ShadowCastingMode (engine stand-in, not the engine's code).
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
