/*
 * Debug window for the first MotorcycleLeanWorkarround found when it starts. Two toggles and eight
 * number fields write the lean settings back into that component on every GUI pass, inside a
 * scroll view.
 */
using UnityEngine;
using VehicleDynamics;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The motorcycle's lean settings, edited live.
    /// </summary>
    public class MotorcycleFileSettingsWindow : BaseWindow
    {
        private Vector2 scroll = Vector2.zero;
        private Vector2 size = new Vector2(300, 300);
        private MotorcycleLeanWorkarround lean;

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            // Found once; a motorcycle spawned afterwards is not picked up.
            lean = FindObjectOfType<MotorcycleLeanWorkarround>();
        }

        protected override void PrintWindow()
        {
            // With no lean component found, only this message is drawn.
            if (lean == null)
            {
                GUILayout.Label("No motorcycle");
                return;
            }

            scroll = GUILayout.BeginScrollView(scroll);
            lean.doConstraints = GUILayout.Toggle(lean.doConstraints, "Constraints");
            lean.doKeepVertical = GUILayout.Toggle(lean.doKeepVertical, "Keep Vertical");
            // PrintFloat comes from BaseWindow; the third argument is 0.1 or 1 depending on the
            // field, and the fourth is true for all eight.
            lean.keepVerticalFactor = PrintFloat("Keep Vertical Factor", lean.keepVerticalFactor, 0.1f, true);
            lean.threshold = PrintFloat("Threshold", lean.threshold, 0.1f, true);
            lean.maxSteerBackAngle = PrintFloat("Max Steer Back Angle", lean.maxSteerBackAngle, 1f, true);
            lean.bodyInclinationMultiplier = PrintFloat("Body Inclination", lean.bodyInclinationMultiplier, 0.1f, true);
            lean.headInclinationMultiplier = PrintFloat("Head Inclination", lean.headInclinationMultiplier, 0.1f, true);
            lean.seatSensorLeanFactor = PrintFloat("Seat Sensor Lean", lean.seatSensorLeanFactor, 0.1f, true);
            lean.inclinometerLeanFactor = PrintFloat("Inclinometer Lean", lean.inclinometerLeanFactor, 0.1f, true);
            lean.angularDrag = PrintFloat("Angular Drag", lean.angularDrag, 1f, true);
            GUILayout.EndScrollView();
        }
    }
}
