/*
 * Debug window listing the scene's lights, gathered on request, each with name, type, intensity
 * and a toggle of its enabled flag.
 */
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// Every light of the scene with its type and intensity, each one switched on or off.
    /// </summary>
    public class LightsWindow : BaseWindow
    {
        private Vector2 scroll = Vector2.zero;
        private Vector2 size = new Vector2(300, 250);
        /// <summary>
        /// Starts empty, so nothing is listed until Find Lights is pressed.
        /// </summary>
        private Light[] lights = new Light[0];

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            // A snapshot: lights added later need another press.
            if (GUILayout.Button("Find Lights"))
                lights = FindObjectsOfType<Light>();

            scroll = GUILayout.BeginScrollView(scroll);
            foreach (var light in lights)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(string.Format("{0} ({1}, {2:0.00})", light.name, light.type, light.intensity));
                // The empty label makes the toggle a bare checkbox beside the light's text.
                light.enabled = GUILayout.Toggle(light.enabled, "");
                GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
        }
    }
}
