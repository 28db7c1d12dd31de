/*
 * Runtime debug window with a single button that makes each VehicleBase's cached Rigidbody
 * recompute its inertia tensor from its colliders.
 */
using UnityEngine;
using VehiclePhysics;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// Vehicle physics window.
    /// 
    /// Class to debug physics
    /// </summary>
    public class VehicleDynamicsWindow : FENVENIA.PerformanceDebugger.Windows.BaseWindow
    {
        private Vector2 size = new Vector2(250, 200);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            // Reset inertia tensor of all vehicle rigid bodies
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Reset Inertia Tensor"))
                ResetInertiaTensor();
            GUILayout.EndHorizontal();
        }

        private void ResetInertiaTensor()
        {
            // FindObjectsOfType returns only active objects, so vehicles that are inactive at the
            // moment of the click keep their tensor.
            var vehicles = Object.FindObjectsOfType<VehicleBase>();

            foreach (var vehicle in vehicles)
            {
                vehicle.cachedRigidbody.ResetInertiaTensor();
            }
        }
    }
}
