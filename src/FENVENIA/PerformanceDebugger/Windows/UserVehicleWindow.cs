using UnityEngine;
using VehicleDynamics;
using Zenject;
using TellaDor.Services;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// Shows the user vehicle position and respawns it at typed integer coordinates.
    /// </summary>
    public class UserVehicleWindow : BaseWindow
    {
        [Inject]
        private IVehicleService vehicleService;

        [Inject]
        private IVehicleSpawnerService spawnService;

        private Vector3 spawnPosition = Vector3.zero;

        private Vector2 scroll = Vector2.zero;

        protected override Vector2 WindowSize() => new Vector2(300, 150);

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);

            // Read every repaint; MainVehicle and its model must exist while the window is drawn.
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
                // int.Parse accepts whole numbers only; empty or decimal text throws, so fields
                // hold integers.
                spawnPosition.x = int.Parse(GUILayout.TextField(spawnPosition.x.ToString()));
                spawnPosition.y = int.Parse(GUILayout.TextField(spawnPosition.y.ToString()));
                spawnPosition.z = int.Parse(GUILayout.TextField(spawnPosition.z.ToString()));
            }
            GUILayout.EndHorizontal();

            if (GUILayout.Button("Respawn"))
                spawnService.RequestSpawnAt(spawnPosition, Quaternion.identity);

            GUILayout.EndScrollView();
        }
    }
}
