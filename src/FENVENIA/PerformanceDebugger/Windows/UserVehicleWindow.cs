/*
 * Shows the main vehicle's live world position and lets the user type integer X, Y and Z
 * coordinates for a spawn request with identity rotation. The typed text is stored apart from the
 * parsed position, so partial input such as a lone minus sign stays editable.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;
using TellaDor.Services;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class UserVehicleWindow : BaseWindow
    {
        [Inject]
        private IVehicleService vehicleService;

        [Inject]
        private IVehicleSpawnerService spawnService;

        /// <summary>
        /// Holds the last coordinates that parsed successfully; Respawn sends this value, not the
        /// text on screen.
        /// </summary>
        private Vector3 spawnPosition = Vector3.zero;

        private string spawnXText = "0";
        private string spawnYText = "0";
        private string spawnZText = "0";

        private Vector2 scroll = Vector2.zero;

        protected override Vector2 WindowSize() => new Vector2(300, 150);

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);

            // Read on every repaint, and it assumes MainVehicle and its Model3D are already set;
            // otherwise this line throws.
            var position = vehicleService.MainVehicle.Model3D.transform.position;

            GUILayout.BeginHorizontal(GUI.skin.box);
            {
                GUILayout.Label("User Position");
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal(GUI.skin.box);
            {
                GUILayout.Label($"X: {position.x}");
                GUILayout.Label($"Y: {position.y}");
                GUILayout.Label($"Z: {position.z}");
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                // int.TryParse accepts whole numbers only; text that does not parse keeps the
                // last valid coordinate, so the position holds integers.
                spawnXText = GUILayout.TextField(spawnXText);
                spawnYText = GUILayout.TextField(spawnYText);
                spawnZText = GUILayout.TextField(spawnZText);
                if (int.TryParse(spawnXText, out var spawnX)) spawnPosition.x = spawnX;
                if (int.TryParse(spawnYText, out var spawnY)) spawnPosition.y = spawnY;
                if (int.TryParse(spawnZText, out var spawnZ)) spawnPosition.z = spawnZ;
            }
            GUILayout.EndHorizontal();

            // Clicking before any edit sends the initial position of 0, 0, 0.
            if (GUILayout.Button("Respawn"))
                spawnService.RequestSpawnAt(spawnPosition, Quaternion.identity);

            GUILayout.EndScrollView();
        }
    }
}
