using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Keeps which input maps are enabled and which layout (Instructor, Driving, Menu) is the
    /// enabled one.
    /// </summary>
    public class InputMapSystem : MonoBehaviour, IInputMapService
    {
        private readonly Dictionary<string, bool> maps = new Dictionary<string, bool>();
        private string enabledLayout;

        public bool IsLayoutEnabled(string layout) => enabledLayout == layout;

        /// <summary>Only the given layout stays enabled.</summary>
        public void SetLayoutEnabled(string layout) => enabledLayout = layout;

        public void SetMapEnabled(string category, bool enabled) => maps[category] = enabled;

        public bool IsMapEnabled(string category) => !maps.TryGetValue(category, out var enabled) || enabled;

        public void SetKeyboardMapEnabled(bool enabled) => SetMapEnabled("Keyboard", enabled);

        public void SetMouseMapEnabled(bool enabled) => SetMapEnabled("Mouse", enabled);
    }
}
