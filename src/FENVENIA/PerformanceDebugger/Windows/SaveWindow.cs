using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// Stores the layout of the open windows, and the quality settings under a file name.
    /// </summary>
    public class SaveWindow : BaseWindow
    {
        private Vector2 size = new Vector2(250, 130);
        private string fileName = "QualitySettings";
        private PerformanceDebuggerManager manager;

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            // The manager opens its windows as its own children.
            manager = GetComponentInParent<PerformanceDebuggerManager>();
        }

        protected override void PrintWindow()
        {
            if (GUILayout.Button("Save Layout"))
                manager.SaveLayout();

            GUILayout.BeginHorizontal();
            GUILayout.Label("File: ");
            fileName = GUILayout.TextField(fileName);
            GUILayout.EndHorizontal();

            // Saves only while the quality settings window is open.
            if (GUILayout.Button("Save Quality Settings"))
                manager.Save(WindowsID.Id.QualitySettings, fileName);
        }
    }
}
