// Stand-in for UnityEngine.GUILayoutUtility: layout rects are handed back as asked, as nothing is laid out (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class GUILayoutUtility
    {
        public static Rect GetRect(float width, float height, params GUILayoutOption[] options) => new Rect(0f, 0f, width, height);
    }
}
