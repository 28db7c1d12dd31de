/*
 * Debug window showing the current screen size, a full-screen toggle, and a button for each
 * supported resolution that applies it.
 */
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The screen resolution, with a button for each resolution the display supports.
    /// </summary>
    public class ResolutionWindow : BaseWindow
    {
        private Vector2 scroll = Vector2.zero;
        private Vector2 size = new Vector2(250, 200);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            GUILayout.Label(string.Format("Current: {0} x {1}", Screen.width, Screen.height));
            Screen.fullScreen = GUILayout.Toggle(Screen.fullScreen, "Full Screen");

            scroll = GUILayout.BeginScrollView(scroll);
            // Screen.resolutions can list one size at several refresh rates, giving repeated
            // buttons.
            foreach (var resolution in Screen.resolutions)
            {
                if (GUILayout.Button(string.Format("{0} x {1}", resolution.width, resolution.height)))
                    Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
            }
            GUILayout.EndScrollView();
        }
    }
}
