// Stand-in for UnityEngine.GUILayout: automatic-layout controls record their texts for the pass (GUIHost, a horizontal group on one line) and report the click the host gave their label; a slider or text field hands back the value the host set for it, else the one given (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption("Width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("Height", height);

        public static void Label(string text, params GUILayoutOption[] options) => GUIHost.Draw(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUIHost.Draw(text);
        public static void Label(GUIContent content, params GUILayoutOption[] options) => GUIHost.Draw(content?.text);
        public static bool Button(string text, params GUILayoutOption[] options) => GUIHost.Button(text);
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => GUIHost.Toggle(value, text);
        public static string TextField(string text, params GUILayoutOption[] options) => GUIHost.Field(text);
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => GUIHost.Field(text, maxLength);
        public static string TextArea(string text, params GUILayoutOption[] options) => GUIHost.Field(text);
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => GUIHost.Slider(value, leftValue, rightValue);
        public static float VerticalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => GUIHost.Slider(value, leftValue, rightValue);
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) => GUIHost.Choice(selected, texts);

        public static void Space(float pixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) => GUIHost.BeginRow();
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) => GUIHost.BeginRow();
        public static void EndHorizontal() => GUIHost.EndRow();
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }

        /// <summary>Runs the window's contents once and keeps its rect.</summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) => GUI.Window(id, screenRect, func, text);
    }
}
