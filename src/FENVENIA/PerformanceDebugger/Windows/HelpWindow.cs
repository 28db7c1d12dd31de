/*
 * Debug window that lists, as fixed text, the keys and the save action of the debug tools.
 */
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The keys of the debug tools.
    /// </summary>
    public class HelpWindow : BaseWindow
    {
        private Vector2 size = new Vector2(300, 120);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            // Plain text, so changing the key handling elsewhere doesn't update it.
            GUILayout.Label("Keypad *: show or hide the debugger and its windows");
            GUILayout.Label("F11: show or hide the FPS counter");
            GUILayout.Label("Save window: store the open windows' layout");
        }
    }
}
