/*
 * Debug window for the main vehicle. It names the WindshieldManager found in the vehicle and lists
 * the skinned meshes under its 3D model that WindshieldManager.GetGlassMaterial accepts.
 */
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The user vehicle's windshield and the meshes of the vehicle that carry a glass material.
    /// </summary>
    public class WindshieldUserVehicleWindow : BaseWindow
    {
        [Inject]
        private IVehicleService vehicleService;

        private Vector2 scroll = Vector2.zero;
        private Vector2 size = new Vector2(250, 200);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            var vehicle = vehicleService.MainVehicle;
            // Both the vehicle and its model are needed; either missing shows only this message.
            if (vehicle == null || vehicle.Model3D == null)
            {
                GUILayout.Label("No user vehicle");
                return;
            }

            var windshield = vehicle.GetComponentInVehicle<WindshieldManager>();
            // Shows "none" when the vehicle has no WindshieldManager.
            GUILayout.Label("Windshield: " + (windshield != null ? windshield.name : "none"));

            scroll = GUILayout.BeginScrollView(scroll);
            // GetGlassMaterial serves directly as the Where predicate on each SkinnedMeshRenderer,
            // and the search runs on every GUI pass.
            foreach (var mesh in vehicle.Model3D.GetComponentsInChildren<SkinnedMeshRenderer>().Where(WindshieldManager.GetGlassMaterial))
                GUILayout.Label("-> " + mesh.name);
            GUILayout.EndScrollView();
        }
    }
}
