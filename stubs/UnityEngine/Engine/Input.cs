// Stand-in for UnityEngine.Input (legacy input): returns the key, button, axis and mouse values set on it; by default nothing is pressed (engine stand-in, not the engine's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<KeyCode, (bool down, int frame)> keys = new Dictionary<KeyCode, (bool, int)>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>Sets a key's state (the host's input script and tests drive the input through this).</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (keys.TryGetValue(key, out var s) && s.down == down) return;
            keys[key] = (down, Time.frameCount);
        }

        public static bool GetKey(KeyCode key) => keys.TryGetValue(key, out var s) && s.down;
        public static bool GetKeyDown(KeyCode key) => keys.TryGetValue(key, out var s) && s.down && s.frame == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => keys.TryGetValue(key, out var s) && !s.down && s.frame == Time.frameCount;
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
    }
}
