/*
 * Debug window for the scene's culling. It finds the CullingManager once when started. Each GUI
 * pass then counts visible volume behaviours, toggles the manager's debug flag and offers a
 * restart of its culling cameras.
 */
using System.Linq;
using Core.CullingSystem;
using Core.CullingSystem.Behaviours;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The culling system of the scene: how many volume behaviours are visible, its debug view and
    /// a restart of its cameras.
    /// </summary>
    public class CullingWindow : BaseWindow
    {
        private Vector2 size = new Vector2(250, 150);
        private CullingManager cullingManager;

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            // Looked up only here, so a manager created afterwards is not seen until DoStart runs
            // again.
            cullingManager = FindObjectOfType<CullingManager>();
        }

        protected override void PrintWindow()
        {
            if (cullingManager == null)
            {
                GUILayout.Label("No culling in this scene");
                return;
            }

            // Searched on every GUI pass; FindObjectsOfType returns active objects only, so
            // inactive behaviours count in neither number.
            var behaviours = FindObjectsOfType<BaseVolumeBehaviour>();
            GUILayout.Label(string.Format("Visible: {0} / {1}", behaviours.Count(b => b.IsVisible), behaviours.Length));
            cullingManager.debug = GUILayout.Toggle(cullingManager.debug, "Debug");

            if (GUILayout.Button("Restart Culling Cameras"))
                cullingManager.RestartCullingCameras();
        }
    }
}
