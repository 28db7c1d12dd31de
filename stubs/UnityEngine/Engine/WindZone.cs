// Stand-in for UnityEngine.WindZone: keeps its wind settings (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class WindZone : Component
    {
        [field: SerializeField] public WindZoneMode mode { get; set; }
        [field: SerializeField] public float radius { get; set; } = 20f;
        [field: SerializeField] public float windMain { get; set; } = 1f;
        [field: SerializeField] public float windTurbulence { get; set; } = 1f;
        [field: SerializeField] public float windPulseMagnitude { get; set; } = 0.5f;
        [field: SerializeField] public float windPulseFrequency { get; set; } = 0.01f;
    }

    public enum WindZoneMode { Directional, Spherical }
}
