/*
 * Provides a live tuning panel for the first VPVehicleController found in the scene. Each row
 * pairs a label with a text field bound directly to an engine or gearbox value, so edits change
 * the running vehicle with no separate apply step. DoStart finds the controller once, and
 * PrintWindow draws nothing while it is null. Only the first forward gear ratio and the first
 * reverse gear ratio are exposed.
 */
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class SelrozoDynamicsWindow : BaseWindow
    {
        /// <summary>
        /// Stays null if no controller existed when DoStart ran, and the window then stays empty.
        /// </summary>
        private VehiclePhysics.VPVehicleController vp;
        private Vector2 scroll = Vector2.zero;
        /// <summary>
        /// size.x also sets every label to half the window width (125 of 250 pixels), so all the
        /// text fields line up in one column.
        /// </summary>
        private Vector2 size = new Vector2(250, 200);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            vp = FindObjectOfType<VehiclePhysics.VPVehicleController>();
        }

        protected override void PrintWindow()
        {
            if (vp == null)
            {
                return;
            }

            scroll = GUILayout.BeginScrollView(scroll);

            GUILayout.BeginHorizontal();
            {
                GUILayout.Label("Engine Friction Torque: ", GUILayout.Width(size.x * 0.5f));
                // Parse runs every repaint and writes straight into the vehicle, so each keystroke
                // takes effect immediately; text that does not parse keeps the current value.
                vp.engine.frictionTorque =
                    ParseField(GUILayout.TextField(vp.engine.frictionTorque.ToString()), vp.engine.frictionTorque);
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                GUILayout.Label("Engine Max RPM: ", GUILayout.Width(size.x * 0.5f));
                // Each field is filled from the live value's ToString on every repaint, so changes
                // made to the vehicle elsewhere also show up here.
                vp.engine.maxRpm = ParseField(GUILayout.TextField(vp.engine.maxRpm.ToString()), vp.engine.maxRpm);
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                GUILayout.Label("Engine Peak RPM: ", GUILayout.Width(size.x * 0.5f));
                vp.engine.peakRpm = ParseField(GUILayout.TextField(vp.engine.peakRpm.ToString()), vp.engine.peakRpm);
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                GUILayout.Label("Engine Peak RPM Torque: ", GUILayout.Width(size.x * 0.5f));
                vp.engine.peakRpmTorque =
                    ParseField(GUILayout.TextField(vp.engine.peakRpmTorque.ToString()), vp.engine.peakRpmTorque);
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                GUILayout.Label("Engine Inertia: ", GUILayout.Width(size.x * 0.5f));
                vp.engine.inertia = ParseField(GUILayout.TextField(vp.engine.inertia.ToString()), vp.engine.inertia);
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                GUILayout.Label("Gearbox Forward Gear Ratio (Element 0): ", GUILayout.Width(size.x *
                    0.5f));
                // Precondition: forwardGearRatios has at least one element, since indexing an
                // empty array throws on every repaint.
                vp.gearbox.forwardGearRatios[0] =
                    ParseField(GUILayout.TextField(vp.gearbox.forwardGearRatios[0].ToString()), vp.gearbox.forwardGearRatios[0]);
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                GUILayout.Label("Gearbox Reverse Gear Ratio (Element 0): ", GUILayout.Width(size.x *
                    0.5f));
                // Same precondition as above: reverseGearRatios must hold at least one element.
                vp.gearbox.reverseGearRatios[0] =
                    ParseField(GUILayout.TextField(vp.gearbox.reverseGearRatios[0].ToString()), vp.gearbox.reverseGearRatios[0]);
            }
            GUILayout.EndHorizontal();

            GUILayout.EndScrollView();
        }
    }
}
