// Stand-in for UnityEngine.Cursor: keeps visibility and lock state (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
