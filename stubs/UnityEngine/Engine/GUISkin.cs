// Stand-in for UnityEngine.GUISkin: the named IMGUI styles (engine stand-in, not the engine's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUISkin : ScriptableObject
    {
        private readonly Dictionary<string, GUIStyle> custom = new Dictionary<string, GUIStyle>();

        public Font font { get; set; }
        public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
        public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
        public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
        public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle" };
        public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
        public GUIStyle textArea { get; set; } = new GUIStyle { name = "textarea" };
        public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
        public GUIStyle horizontalSlider { get; set; } = new GUIStyle { name = "horizontalslider" };
        public GUIStyle horizontalSliderThumb { get; set; } = new GUIStyle { name = "horizontalsliderthumb" };
        public GUIStyle verticalSlider { get; set; } = new GUIStyle { name = "verticalslider" };
        public GUIStyle verticalSliderThumb { get; set; } = new GUIStyle { name = "verticalsliderthumb" };
        public GUIStyle scrollView { get; set; } = new GUIStyle { name = "scrollview" };

        public GUIStyle GetStyle(string styleName) => FindStyle(styleName) ?? GUIStyle.none;

        public GUIStyle FindStyle(string styleName)
        {
            switch ((styleName ?? "").ToLowerInvariant())
            {
                case "box": return box;
                case "label": return label;
                case "button": return button;
                case "toggle": return toggle;
                case "textfield": return textField;
                case "textarea": return textArea;
                case "window": return window;
                case "horizontalslider": return horizontalSlider;
                case "verticalslider": return verticalSlider;
                case "scrollview": return scrollView;
            }
            if (!custom.TryGetValue(styleName ?? "", out var s)) custom[styleName ?? ""] = s = new GUIStyle { name = styleName };
            return s;
        }
    }
}
