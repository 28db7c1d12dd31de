// Stand-in for UnityEngine.GUILayoutOption: a layout width or height request (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }
}
