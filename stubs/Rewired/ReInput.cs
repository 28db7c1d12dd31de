// Stand-in for Rewired's ReInput entry point: a working replacement whose action and keyboard values are set by the host's input script or a test.
using System.Collections.Generic;
using Rewired.Platforms.Windows;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        /// <summary>One value an action or key holds: the current one and the one before the frame it was last read in.</summary>
        internal class Value
        {
            public float current, pending, previous;
            public int frame = -1;
            public float pressedAt;

            /// <summary>Values set since the last frame that read them take effect at the first read of a new frame.</summary>
            public void Promote()
            {
                if (frame == Time.frameCount) return;
                frame = Time.frameCount;
                previous = current;
                current = pending;
                if (current != 0f && previous == 0f) pressedAt = Time.unscaledTime;
            }
        }

        private static readonly Dictionary<int, Value> actions = new Dictionary<int, Value>();
        private static readonly Dictionary<WindowsKeyboardKeyCode, Value> keys = new Dictionary<WindowsKeyboardKeyCode, Value>();
        private static readonly Dictionary<string, Player> playersByName = new Dictionary<string, Player>();

        public static readonly PlayerHelper players = new PlayerHelper();
        public static readonly ControllerHelper controllers = new ControllerHelper();
        public static readonly MappingHelper mapping = new MappingHelper();

        /// <summary>Raised as the input sources update, at the start of each frame before any behaviour reads input.</summary>
        public static event System.Action InputSourceUpdateEvent
        {
            add => EngineHost.FrameStarted += value;
            remove => EngineHost.FrameStarted -= value;
        }

        /// <summary>Sets a button action (pressed or not); it is seen from the next frame on.</summary>
        public static void SetButton(int actionId, bool pressed) => Get(actions, actionId).pending = pressed ? 1f : 0f;

        /// <summary>Sets an axis action's value; it is seen from the next frame on.</summary>
        public static void SetAxis(int actionId, float value) => Get(actions, actionId).pending = value;

        /// <summary>Sets a keyboard key (pressed or not); it is seen from the next frame on.</summary>
        public static void SetKey(WindowsKeyboardKeyCode key, bool pressed) => Get(keys, key).pending = pressed ? 1f : 0f;

        /// <summary>Forgets every value and player (a new run).</summary>
        public static void Reset()
        {
            actions.Clear();
            keys.Clear();
            playersByName.Clear();
        }

        internal static Value Action(int actionId)
        {
            var value = Get(actions, actionId);
            value.Promote();
            return value;
        }

        internal static Value Key(WindowsKeyboardKeyCode key)
        {
            var value = Get(keys, key);
            value.Promote();
            return value;
        }

        private static Value Get<TKey>(Dictionary<TKey, Value> table, TKey key)
        {
            if (!table.TryGetValue(key, out var value)) table[key] = value = new Value();
            return value;
        }

        public class PlayerHelper
        {
            /// <summary>Every player reads the same action values.</summary>
            public Player GetPlayer(string name)
            {
                name = name ?? "Player0";
                if (!playersByName.TryGetValue(name, out var player)) playersByName[name] = player = new Player(playersByName.Count, name);
                return player;
            }

            public Player GetPlayer(int playerId) => GetPlayer("Player" + playerId);
        }

        public class MappingHelper
        {
            public InputAction GetAction(int actionId) => new InputAction(actionId);
        }

        public class ControllerHelper
        {
            public readonly Keyboard Keyboard = new Keyboard();
        }
    }
}
