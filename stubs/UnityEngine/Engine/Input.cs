// Stand-in for UnityEngine.Input (legacy input): returns the key, button, axis and mouse values set on it; by default nothing is pressed (engine stand-in, not the engine's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<KeyCode, (bool down, int frame)> keys = new Dictionary<KeyCode, (bool, int)>();
        private static readonly Dictionary<string, (bool down, int frame)> buttons = new Dictionary<string, (bool, int)>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static bool anyKey
        {
            get { foreach (var k in keys.Values) if (k.down) return true; foreach (var b in buttons.Values) if (b.down) return true; return false; }
        }
        public static bool anyKeyDown
        {
            get { foreach (var k in keys.Values) if (k.down && k.frame == Time.frameCount) return true; return false; }
        }
        public static string inputString => "";
        public static bool mousePresent => true;
        public static int touchCount => 0;
        public static string compositionString => "";
        public static IMECompositionMode imeCompositionMode { get; set; }

        /// <summary>Sets a key's state (the host's input script and tests drive the input through this).</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (keys.TryGetValue(key, out var s) && s.down == down) return;
            keys[key] = (down, Time.frameCount);
        }
        /// <summary>Sets a named virtual button's state.</summary>
        public static void SetButton(string name, bool down)
        {
            if (buttons.TryGetValue(name, out var s) && s.down == down) return;
            buttons[name] = (down, Time.frameCount);
        }
        /// <summary>Sets a named axis value.</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;
        /// <summary>Releases every key and button and zeroes every axis.</summary>
        public static void ResetInputAxes()
        {
            keys.Clear();
            buttons.Clear();
            axes.Clear();
        }

        public static bool GetKey(KeyCode key) => keys.TryGetValue(key, out var s) && s.down;
        public static bool GetKeyDown(KeyCode key) => keys.TryGetValue(key, out var s) && s.down && s.frame == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => keys.TryGetValue(key, out var s) && !s.down && s.frame == Time.frameCount;
        public static bool GetKey(string name) => GetKey(KeyFromName(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool GetButton(string name) => buttons.TryGetValue(name, out var s) && s.down;
        public static bool GetButtonDown(string name) => buttons.TryGetValue(name, out var s) && s.down && s.frame == Time.frameCount;
        public static bool GetButtonUp(string name) => buttons.TryGetValue(name, out var s) && !s.down && s.frame == Time.frameCount;
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static string[] GetJoystickNames() => new string[0];

        private static KeyCode KeyFromName(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            if (name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (char.ToLowerInvariant(name[0]) - 'a');
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            switch (name.ToLowerInvariant())
            {
                case "space": return KeyCode.Space;
                case "return": case "enter": return KeyCode.Return;
                case "escape": return KeyCode.Escape;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "tab": return KeyCode.Tab;
            }
            return System.Enum.TryParse<KeyCode>(name, true, out var k) ? k : KeyCode.None;
        }
    }

    public enum IMECompositionMode { Auto, On, Off }
}
