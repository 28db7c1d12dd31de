// Stand-in for UnityEngine.GUIContent: the text of an IMGUI control (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class GUIContent
    {
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public string text { get; set; } = "";
    }
}
