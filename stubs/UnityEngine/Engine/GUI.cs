// Stand-in for UnityEngine.GUI: immediate-mode controls record their texts for the pass (GUIHost) and report the click the host gave their label; values are handed back as given; colours, skin and matrix are kept (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class GUI
    {
        public delegate void WindowFunction(int id);

        private static GUISkin skinValue;
        public static GUISkin skin { get => skinValue ??= ScriptableObject.CreateInstance<GUISkin>(); set => skinValue = value; }
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static string tooltip { get; set; } = "";

        public static void Label(Rect position, string text) => GUIHost.Draw(text);
        public static void Label(Rect position, string text, GUIStyle style) => GUIHost.Draw(text);
        public static void Label(Rect position, GUIContent content) => GUIHost.Draw(content?.text);
        public static void Label(Rect position, GUIContent content, GUIStyle style) => GUIHost.Draw(content?.text);
        public static void Label(Rect position, Texture image) { }
        public static void Box(Rect position, string text) => GUIHost.Draw(text);
        public static void Box(Rect position, string text, GUIStyle style) => GUIHost.Draw(text);
        public static void Box(Rect position, GUIContent content) => GUIHost.Draw(content?.text);
        public static void Box(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static bool Button(Rect position, string text) => GUIHost.Button(text);
        public static bool Button(Rect position, string text, GUIStyle style) => GUIHost.Button(text);
        public static bool Button(Rect position, GUIContent content) => GUIHost.Button(content?.text);
        public static bool Button(Rect position, Texture image) => false;
        public static bool Toggle(Rect position, bool value, string text) => GUIHost.Toggle(value, text);
        public static bool Toggle(Rect position, bool value, GUIContent content) => GUIHost.Toggle(value, content?.text);
        public static string TextField(Rect position, string text) => GUIHost.Field(text);
        public static string TextField(Rect position, string text, int maxLength) => GUIHost.Field(text);
        public static string TextArea(Rect position, string text) => GUIHost.Field(text);
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => GUIHost.Slider(value);
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) => GUIHost.Slider(value);
        public static int Toolbar(Rect position, int selected, string[] texts) => GUIHost.Choice(selected, texts);
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) => GUIHost.Choice(selected, texts);
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
        public static void EndScrollView() { }
        public static void FocusControl(string name) { }
        public static void SetNextControlName(string name) { }
        public static string GetNameOfFocusedControl() => "";
        public static void FocusWindow(int windowID) { }
        public static void BringWindowToFront(int windowID) { }

        /// <summary>Runs the window's contents once under its title and keeps its rect.</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            GUIHost.Window(text, () => func?.Invoke(id));
            return clientRect;
        }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) => Window(id, clientRect, func, text);
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) => Window(id, clientRect, func, content?.text);
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) => Window(id, clientRect, func, text);
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
}
