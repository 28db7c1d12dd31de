using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// Every enabled camera with its display and depth, each one switched off from here.
    /// </summary>
    public class CamerasWindow : BaseWindow
    {
        private Vector2 scroll = Vector2.zero;
        private Vector2 size = new Vector2(300, 250);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);
            // allCameras holds the enabled cameras only, so a camera switched off leaves the list.
            foreach (var camera in Camera.allCameras)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(string.Format("{0} (display {1}, depth {2})", camera.name, camera.targetDisplay, camera.depth));
                camera.enabled = GUILayout.Toggle(camera.enabled, "");
                GUILayout.EndHorizontal();
            }
            GUILayout.EndScrollView();
        }
    }
}
