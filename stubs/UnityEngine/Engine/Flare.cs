// Stand-in for UnityEngine.Flare (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class Flare : Object { }
}
