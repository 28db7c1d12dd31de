// Stand-in for UnityEngine.GUILayoutUtility: layout rects are handed back as asked, as nothing is laid out (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class GUILayoutUtility
    {
        public static Rect GetRect(float width, float height, params GUILayoutOption[] options) => new Rect(0f, 0f, width, height);
        public static Rect GetRect(float width, float height, GUIStyle style, params GUILayoutOption[] options) => new Rect(0f, 0f, width, height);
        public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { var s = style.CalcSize(content); return new Rect(0f, 0f, s.x, s.y); }
        public static Rect GetLastRect() => new Rect(0f, 0f, 1f, 1f);
    }
}
