/*
 * Debug window for the main vehicle's excavator, taken from the vehicle's dynamics as an
 * IExcavator interior component. It shows the swing, boom, arm and bucket positions to two
 * decimals, and the aguilon mode and input block. Four toggles are written straight back onto the
 * excavator on every GUI pass.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The user excavator's arm: its joint positions, and its locks and control pattern set from
    /// here.
    /// </summary>
    public class ExcavatorDynamicsWindow : BaseWindow
    {
        [Inject]
        private IVehicleService vehicleService;

        private Vector2 size = new Vector2(250, 300);
        private IExcavator excavator;

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            // Looked up until found, so an excavator spawned after the window opened is picked up.
            if (excavator == null)
                excavator = vehicleService.MainVehicle?.Dynamics?.GetInteriorComponent<IExcavator>();

            // Reached with no main vehicle, no dynamics or no excavator component; the
            // null-conditional chain above yields null in all three cases.
            if (excavator == null)
            {
                GUILayout.Label("The user vehicle is not an excavator");
                return;
            }

            // The 0.00 format rounds to two decimals, e.g. 1.2345 shows as 1.23.
            GUILayout.Label(string.Format("Swing {0:0.00}", excavator.SwingPosition));
            GUILayout.Label(string.Format("Boom {0:0.00}", excavator.BoomPosition));
            GUILayout.Label(string.Format("Arm {0:0.00}", excavator.ArmPosition));
            GUILayout.Label(string.Format("Bucket {0:0.00}", excavator.BucketPosition));
            GUILayout.Label("Aguilon Mode: " + excavator.AguilonMode);
            GUILayout.Label("Inputs Blocked: " + excavator.InputsBlocked);
            // Toggle returns the current value unless clicked, so each property is set to its own
            // value every pass and flipped only on a click.
            excavator.Enabled = GUILayout.Toggle(excavator.Enabled, "Enabled");
            excavator.BucketLocked = GUILayout.Toggle(excavator.BucketLocked, "Bucket Locked");
            excavator.SwingBlocked = GUILayout.Toggle(excavator.SwingBlocked, "Swing Blocked");
            excavator.IsoSaeMode = GUILayout.Toggle(excavator.IsoSaeMode, "ISO / SAE");
        }
    }
}
