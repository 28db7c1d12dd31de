using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The preferences the program keeps in the registry (PlayerPrefs): read or delete one key,
    /// or delete them all.
    /// </summary>
    public class RegistryWindow : BaseWindow
    {
        private Vector2 size = new Vector2(250, 150);
        private string key = "";

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Key: ");
            key = GUILayout.TextField(key);
            GUILayout.EndHorizontal();

            GUILayout.Label(PlayerPrefs.HasKey(key) ? "Value: " + PlayerPrefs.GetString(key) : "Not found");

            if (GUILayout.Button("Delete Key"))
                PlayerPrefs.DeleteKey(key);

            if (GUILayout.Button("Delete All"))
                PlayerPrefs.DeleteAll();
        }
    }
}
