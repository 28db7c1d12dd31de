// The IMGUI stand-in's own pass state, called by the frame loop, the host and the tests; it stands in for the engine's mouse and screen: a click on a control by its label in the next OnGUI pass (or, when no IMGUI control of the pass has that label, on the active object of that name, as the event system's pointer click), and the texts the controls draw in each pass (engine stand-in, not the engine's code).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class GUIHost
    {
        private static readonly Queue<string> clicks = new Queue<string>();
        private static string click;
        private static List<string> lines = new List<string>();
        private static List<string> row;
        private static int rowDepth;
        private static int windowDepth;

        /// <summary>The lines drawn by the last complete OnGUI pass: window titles, then their controls indented, a horizontal group on one line.</summary>
        public static IReadOnlyList<string> LastPass { get; private set; } = new List<string>();

        /// <summary>Clicks the control with this label in the next OnGUI pass that has no click yet; a pass whose controls have no such label gives it to the objects under the IMGUI layer (PointerClick).</summary>
        public static void Click(string label) => clicks.Enqueue(label);

        internal static void Reset()
        {
            clicks.Clear();
            click = null;
            LastPass = new List<string>();
        }

        internal static void BeginPass()
        {
            click = clicks.Count > 0 ? clicks.Dequeue() : null;
            lines = new List<string>();
            row = null;
            rowDepth = windowDepth = 0;
        }

        internal static void EndPass()
        {
            var untaken = click;
            click = null;
            LastPass = lines;
            if (untaken != null) PointerClick(untaken);
        }

        /// <summary>
        /// The event system's left click on the first active object of that name (a UI button or
        /// toggle, or an object in the scene): the click handlers of the nearest object up its
        /// hierarchy that has enabled ones get it. No such object: the click is dropped.
        /// </summary>
        private static void PointerClick(string name)
        {
            var target = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.gameObject.activeInHierarchy && t.name == name);
            for (var t = target; t != null; t = t.parent)
            {
                var handlers = t.GetComponents<EventSystems.IPointerClickHandler>().Where(h => h is Behaviour b && b.isActiveAndEnabled).ToList();
                if (handlers.Count == 0) continue;
                var data = new EventSystems.PointerEventData(EventSystems.EventSystem.current) { button = EventSystems.PointerEventData.InputButton.Left };
                foreach (var handler in handlers) EngineHost.Guard(() => handler.OnPointerClick(data));
                return;
            }
        }

        /// <summary>True once, for the first control of the pass whose label is the one clicked.</summary>
        internal static bool Clicked(string label)
        {
            if (click == null || label != click) return false;
            click = null;
            GUI.changed = true;
            return true;
        }

        internal static void Draw(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            if (row != null) row.Add(text);
            else lines.Add(new string(' ', 2 * windowDepth) + text);
        }

        internal static bool Button(string label)
        {
            Draw("[" + label + "]");
            return Clicked(label);
        }

        internal static bool Toggle(bool value, string label)
        {
            if (Clicked(label)) value = !value;
            Draw(((value ? "[x] " : "[ ] ") + label).TrimEnd());
            return value;
        }

        internal static string Field(string text)
        {
            Draw("<" + text + ">");
            return text;
        }

        internal static float Slider(float value)
        {
            Draw("<" + value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ">");
            return value;
        }

        internal static int Choice(int selected, string[] texts)
        {
            for (int i = 0; i < texts.Length; i++)
                if (Clicked(texts[i])) selected = i;
            for (int i = 0; i < texts.Length; i++)
                Draw(i == selected ? "[*" + texts[i] + "]" : "[" + texts[i] + "]");
            return selected;
        }

        internal static void BeginRow()
        {
            if (rowDepth++ == 0) row = new List<string>();
        }

        internal static void EndRow()
        {
            if (rowDepth == 0 || --rowDepth > 0) return;
            var items = row;
            row = null;
            if (items.Count > 0) Draw(string.Join("  ", items));
        }

        /// <summary>The window's title, then its contents one level in.</summary>
        internal static void Window(string title, System.Action contents)
        {
            var (savedRow, savedDepth) = (row, rowDepth);
            row = null;
            rowDepth = 0;
            Draw("== " + title + " ==");
            windowDepth++;
            try { contents(); }
            finally
            {
                windowDepth--;
                (row, rowDepth) = (savedRow, savedDepth);
            }
        }
    }
}
