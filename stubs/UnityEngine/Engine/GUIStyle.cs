// Stand-in for UnityEngine.GUIStyle: an IMGUI style's settings kept as set; sizes are estimated from the text (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class GUIStyle
    {
        public GUIStyle() { }

        public string name { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public float fixedWidth { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public float lineHeight => (fontSize == 0 ? 13 : fontSize) * 1.2f;
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }
}
