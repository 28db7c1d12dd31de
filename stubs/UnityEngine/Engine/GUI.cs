// Stand-in for UnityEngine.GUI: immediate-mode controls record their texts for the pass (GUIHost) and report the click the host gave their label; values are handed back as given; colours, skin and matrix are kept (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class GUI
    {
        public delegate void WindowFunction(int id);

        private static GUISkin skinValue;
        public static GUISkin skin { get => skinValue ??= ScriptableObject.CreateInstance<GUISkin>(); set => skinValue = value; }
        public static Color backgroundColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void Label(Rect position, string text, GUIStyle style) => GUIHost.Draw(text);
        public static void Box(Rect position, string text) => GUIHost.Draw(text);
        public static bool Button(Rect position, string text) => GUIHost.Button(text);

        /// <summary>Runs the window's contents once under its title and keeps its rect.</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            GUIHost.Window(text, () => func?.Invoke(id));
            return clientRect;
        }
        public static void DragWindow() { }
    }
}
