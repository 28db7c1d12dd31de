// Stand-in for UnityEngine.WindZone: keeps its wind settings (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class WindZone : Component
    {
    }
}
