// The IMGUI stand-in's own pass state, called by the frame loop, the host and the tests; it stands in for the engine's mouse, keyboard and screen: a click on a control by its label (or by texts drawn before it and its label) in the next OnGUI pass (or, when no IMGUI control of the pass has that label, on the active object of that name, as the event system's pointer click), a value dragged into a slider or typed into a text field or area by the texts drawn before it, and the texts the controls draw in each pass (engine stand-in, not the engine's code).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class GUIHost
    {
        private static readonly Queue<string> clicks = new Queue<string>();
        private static string click;
        private static readonly Queue<(string control, string value)> sets = new Queue<(string, string)>();
        private static (string control, string value)? set;
        private static List<string> names = new List<string>();
        private static List<string> lines = new List<string>();
        private static List<string> row;
        private static int rowDepth;
        private static int windowDepth;

        /// <summary>The lines drawn by the last complete OnGUI pass: window titles, then their controls indented, a horizontal group on one line.</summary>
        public static IReadOnlyList<string> LastPass { get; private set; } = new List<string>();

        /// <summary>Clicks the control with this label in the next OnGUI pass that has no click yet; a pass whose controls have no such label gives it to the objects under the IMGUI layer (PointerClick).</summary>
        public static void Click(string label) => clicks.Enqueue(label);

        /// <summary>
        /// Sets the slider, text field or text area of the next OnGUI pass that has no value set yet
        /// to the value (a slider takes a number, clamped to its range): the first control whose
        /// last text drawn before it (a label, button, toggle or window title) starts with the
        /// control's name; a name "A/B/x" also asks for texts starting with A, then B, drawn before.
        /// </summary>
        public static void Set(string control, string value) => sets.Enqueue((control, value));

        internal static void Reset()
        {
            clicks.Clear();
            click = null;
            sets.Clear();
            set = null;
            LastPass = new List<string>();
        }

        internal static void BeginPass()
        {
            click = clicks.Count > 0 ? clicks.Dequeue() : null;
            set = sets.Count > 0 ? sets.Dequeue() : null;
            names = new List<string>();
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
            if (set != null) Debug.LogWarning("Input script: no IMGUI slider or field " + set.Value.control + " takes " + set.Value.value);
            set = null;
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

        /// <summary>
        /// True once, for the first control of the pass whose label is the one clicked, or, for a
        /// click "A/B/label", the first with that label after texts starting with A, then B.
        /// </summary>
        internal static bool Clicked(string label)
        {
            if (click == null || label != click && !(click.Contains('/') && click.Split('/').Last() == label && Follows(click.Split('/'), names.Count))) return false;
            click = null;
            GUI.changed = true;
            return true;
        }

        /// <summary>True once, for the first slider or field of the pass that the value set names (see Set).</summary>
        private static bool Taken(out string value)
        {
            value = set?.value;
            var parts = set?.control.Split('/');
            if (set == null || names.Count == 0 || !names[names.Count - 1].StartsWith(parts.Last(), System.StringComparison.Ordinal) || !Follows(parts, names.Count - 1)) return false;
            set = null;
            GUI.changed = true;
            return true;
        }

        /// <summary>Whether the name's parts but the last start texts drawn in the pass before the given one, in order.</summary>
        private static bool Follows(string[] parts, int end)
        {
            int p = parts.Length - 1;
            for (int i = end - 1; i >= 0 && p > 0; i--)
                if (names[i].StartsWith(parts[p - 1], System.StringComparison.Ordinal)) p--;
            return p == 0;
        }

        internal static void Draw(string text) => Draw(text, text);

        /// <summary>The line's text on the screen; the name (null for a value) is what a later slider or field is named by.</summary>
        private static void Draw(string text, string name)
        {
            if (string.IsNullOrEmpty(text)) return;
            if (name != null) names.Add(name);
            if (row != null) row.Add(text);
            else lines.Add(new string(' ', 2 * windowDepth) + text);
        }

        internal static bool Button(string label)
        {
            var clicked = Clicked(label);
            Draw("[" + label + "]", label);
            return clicked;
        }

        internal static bool Toggle(bool value, string label)
        {
            if (Clicked(label)) value = !value;
            Draw(((value ? "[x] " : "[ ] ") + label).TrimEnd(), label);
            return value;
        }

        /// <summary>The text typed into it, no longer than its maximum length (negative: none).</summary>
        internal static string Field(string text, int maxLength = -1)
        {
            if (Taken(out var typed)) text = maxLength >= 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
            Draw("<" + text + ">", null);
            return text;
        }

        /// <summary>The number it is dragged to, within its range (the ends may come in either order).</summary>
        internal static float Slider(float value, float left, float right)
        {
            if (set != null && float.TryParse(set.Value.value, NumberStyles.Float, CultureInfo.InvariantCulture, out var dragged) && Taken(out _))
                value = Mathf.Clamp(dragged, Mathf.Min(left, right), Mathf.Max(left, right));
            Draw("<" + value.ToString(CultureInfo.InvariantCulture) + ">", null);
            return value;
        }

        internal static int Choice(int selected, string[] texts)
        {
            for (int i = 0; i < texts.Length; i++)
                if (Clicked(texts[i])) selected = i;
            for (int i = 0; i < texts.Length; i++)
                Draw(i == selected ? "[*" + texts[i] + "]" : "[" + texts[i] + "]", texts[i]);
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
            Draw("== " + title + " ==", title);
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
