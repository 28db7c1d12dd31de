using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The force-feedback hardware connections of the scene, each one's pitch inversion set from
    /// here.
    /// </summary>
    public class SimucubeFileSettingsWindow : BaseWindow
    {
        private Vector2 scroll = Vector2.zero;
        private Vector2 size = new Vector2(250, 200);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);
            foreach (var connection in FindObjectsOfType<BaseForcefeedbackHardwareConnection>())
                connection.InvertPitch = GUILayout.Toggle(connection.InvertPitch, connection.name + " Invert Pitch");
            GUILayout.EndScrollView();
        }
    }
}
