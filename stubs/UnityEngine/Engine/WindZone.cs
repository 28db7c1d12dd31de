// Stand-in for UnityEngine.WindZone: keeps its settings; moves nothing (engine stand-in).
namespace UnityEngine
{
    public class WindZone : Component
    {
        public float windMain { get; set; } = 1f;
    }
}
