/*
 * Debug window for the first MilitaryLMVIgnitionControllerComponent found when the window starts.
 * It shows the status and writes four switch toggles back into the component on every GUI pass.
 * Key, blink code, heater, hand brake and neutral flags appear as read-only labels.
 */
using UnityEngine;
using VehicleDynamics;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The LMV's ignition: its state, its switches (set from here) and its indicators.
    /// </summary>
    public class LMVIgnitionDebugWindow : BaseWindow
    {
        private Vector2 size = new Vector2(250, 350);
        private MilitaryLMVIgnitionControllerComponent ignition;

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            // FindObjectOfType returns one active instance; any other LMV ignition, or one spawned
            // later, is not seen.
            ignition = FindObjectOfType<MilitaryLMVIgnitionControllerComponent>();
        }

        protected override void PrintWindow()
        {
            if (ignition == null)
            {
                GUILayout.Label("No LMV ignition");
                return;
            }

            GUILayout.Label("Status: " + ignition.Status);
            // Each toggle assigns its result every pass, so these setters run on every GUI event,
            // even without a click.
            ignition.TgcEnabled = GUILayout.Toggle(ignition.TgcEnabled, "TGC");
            ignition.KeyInputState = GUILayout.Toggle(ignition.KeyInputState, "Key Input");
            ignition.Ignition = GUILayout.Toggle(ignition.Ignition, "Ignition");
            ignition.IndicatorsEnabled = GUILayout.Toggle(ignition.IndicatorsEnabled, "Indicators");
            GUILayout.Label("Key Enabled: " + ignition.KeyEnabled);
            GUILayout.Label("Key Active: " + ignition.KeyActive);
            GUILayout.Label("Blink Code: " + ignition.BlinkCodeEnabled);
            GUILayout.Label("Heaters Blinking: " + ignition.HeatersBlinking);
            GUILayout.Label("Hand Brake: " + ignition.IsHandBrakeEngaged);
            GUILayout.Label("Neutral: " + ignition.NeutralEngaged);
        }
    }
}
