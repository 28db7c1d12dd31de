/*
 * Debug window for the first MilitaryRG31IgnitionControllerComponent found when it starts. It
 * shows the status and writes key, two batteries and ignition back from toggles on every GUI pass.
 * Hand brake, neutral and six warning lights appear as labels.
 */
using UnityEngine;
using VehicleDynamics;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The RG31's ignition: its state, its switches (set from here) and its warning lights.
    /// </summary>
    public class RG31IgnitionDebugWindow : BaseWindow
    {
        private Vector2 size = new Vector2(250, 350);
        private MilitaryRG31IgnitionControllerComponent ignition;

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            // One active instance is taken here; another RG31, or one spawned later, is not seen.
            ignition = FindObjectOfType<MilitaryRG31IgnitionControllerComponent>();
        }

        protected override void PrintWindow()
        {
            if (ignition == null)
            {
                GUILayout.Label("No RG31 ignition");
                return;
            }

            GUILayout.Label("Status: " + ignition.Status);
            // Each toggle assigns its result every pass, so these four setters run on every GUI
            // event, each changing value only on its own click.
            ignition.KeyActive = GUILayout.Toggle(ignition.KeyActive, "Key Active");
            ignition.Battery1Enabled = GUILayout.Toggle(ignition.Battery1Enabled, "Battery 1");
            ignition.Battery2Enabled = GUILayout.Toggle(ignition.Battery2Enabled, "Battery 2");
            ignition.Ignition = GUILayout.Toggle(ignition.Ignition, "Ignition");
            // From here down the values are only read and shown, never written.
            GUILayout.Label("Hand Brake: " + ignition.HandBrakeEngaged);
            GUILayout.Label("Neutral: " + ignition.NeutralEngaged);
            GUILayout.Label("Solen Light: " + ignition.SolenLight);
            GUILayout.Label("Battery Charge Light: " + ignition.BatteryChargeLight);
            GUILayout.Label("Low Oil Pressure Light: " + ignition.LowOilPressureLight);
            GUILayout.Label("Transmission Light: " + ignition.TransmissionModLight);
            GUILayout.Label("Engine Red Light: " + ignition.EngineRedLight);
            GUILayout.Label("Engine Yellow Light: " + ignition.EngineYellowLight);
        }
    }
}
