// Stand-in for UnityEngine.GUILayout: automatic-layout controls record their texts for the pass (GUIHost, a horizontal group on one line) and report the click the host gave their label; values are handed back as given (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption("Width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("Height", height);
        public static GUILayoutOption MinWidth(float minWidth) => new GUILayoutOption("MinWidth", minWidth);
        public static GUILayoutOption MaxWidth(float maxWidth) => new GUILayoutOption("MaxWidth", maxWidth);
        public static GUILayoutOption MinHeight(float minHeight) => new GUILayoutOption("MinHeight", minHeight);
        public static GUILayoutOption MaxHeight(float maxHeight) => new GUILayoutOption("MaxHeight", maxHeight);
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption("ExpandWidth", expand ? 1 : 0);
        public static GUILayoutOption ExpandHeight(bool expand) => new GUILayoutOption("ExpandHeight", expand ? 1 : 0);

        public static void Label(string text, params GUILayoutOption[] options) => GUIHost.Draw(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUIHost.Draw(text);
        public static void Label(GUIContent content, params GUILayoutOption[] options) => GUIHost.Draw(content?.text);
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => GUIHost.Draw(content?.text);
        public static void Label(Texture image, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) => GUIHost.Draw(text);
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) => GUIHost.Draw(text);
        public static void Box(GUIContent content, params GUILayoutOption[] options) => GUIHost.Draw(content?.text);
        public static void Box(Texture image, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) => GUIHost.Button(text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUIHost.Button(text);
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => GUIHost.Button(content?.text);
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => GUIHost.Button(content?.text);
        public static bool Button(Texture image, params GUILayoutOption[] options) => false;
        public static bool RepeatButton(string text, params GUILayoutOption[] options) => GUIHost.Button(text);
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => GUIHost.Toggle(value, text);
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) => GUIHost.Toggle(value, text);
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) => GUIHost.Toggle(value, content?.text);
        public static string TextField(string text, params GUILayoutOption[] options) => GUIHost.Field(text);
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => GUIHost.Field(text);
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => GUIHost.Field(text);
        public static string TextArea(string text, params GUILayoutOption[] options) => GUIHost.Field(text);
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) => GUIHost.Field(text);
        public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) => password;
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => GUIHost.Slider(value);
        public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) => GUIHost.Slider(value);
        public static float VerticalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => GUIHost.Slider(value);
        public static float HorizontalScrollbar(float value, float size, float leftValue, float rightValue, params GUILayoutOption[] options) => GUIHost.Slider(value);
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) => GUIHost.Choice(selected, texts);
        public static int Toolbar(int selected, GUIContent[] contents, params GUILayoutOption[] options) => GUIHost.Choice(selected, System.Array.ConvertAll(contents, c => c?.text));
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) => GUIHost.Choice(selected, texts);

        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) => GUIHost.BeginRow();
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) => GUIHost.BeginRow();
        public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) => GUIHost.BeginRow();
        public static void EndHorizontal() => GUIHost.EndRow();
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, string text) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) => scrollPosition;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) => scrollPosition;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }

        /// <summary>Runs the window's contents once and keeps its rect.</summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) => GUI.Window(id, screenRect, func, text);
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Window(id, screenRect, func, text);
    }
}
