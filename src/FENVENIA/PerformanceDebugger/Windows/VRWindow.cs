/*
 * Runtime window that shows the XR device state and gives quick VR controls. It can cycle cameras
 * through PerformanceDebuggerVR, recenter tracking and show or hide base stations. It also edits
 * the manual device offsets of a LeapVRTemporalWarping. The warping component is looked up only
 * when its button is pressed. Once found, its fields are drawn as a toggle and text fields that
 * write back into the component on every GUI pass.
 */
using UnityEngine;
using UnityEngine.XR;
using Zenject;
using FENVENIA.PerformanceDebugger.VR;
using TellaDor.Services.VR;
using Leap.Unity;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// VR Camera window. It only works at runtime.
    /// 
    /// Class to move around the VR camera.
    /// </summary>
    public class VRWindow : FENVENIA.PerformanceDebugger.Windows.BaseWindow
    {
        /* Custom services that are available only at runtime */
        [Inject]
        private IGlobalVRService globalVrService;

        /* Detect objects */
        private FENVENIA.PerformanceDebugger.VR.PerformanceDebuggerVR pdvr;
        /// <summary>
        /// Null until Find Warping is pressed; each press searches again and may set it back to
        /// null.
        /// </summary>
        private LeapVRTemporalWarping warping;

        /* Window settings */
        private Vector2 scroll = Vector2.zero;
        private Vector2 size = new Vector2(250, 200);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            // Looked up once at start; if none exists, "Next Camera" does nothing.
            pdvr = FindObjectOfType<PerformanceDebuggerVR>();
        }

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);

            GUILayout.BeginHorizontal();
            GUILayout.Label("VRDevice Present: " + XRDevice.isPresent.ToString());
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("VRSettings Enabled: " + XRSettings.enabled.ToString());
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("VRDevice Loaded Device: " + XRSettings.loadedDeviceName);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            // The button is called first so it is always drawn; testing pdvr first would skip
            // drawing the button whenever no object was found.
            if (GUILayout.Button("Next Camera") && pdvr != null)
                pdvr.NextCamera();
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Recenter"))
            {
                InputTracking.Recenter();
                // Same two calls as the calibration window's Reset Head Position button.
                XRDevice.SetTrackingSpaceType(TrackingSpaceType.Stationary);
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Show Base"))
                globalVrService.DebugBaseStations(true);
            if (GUILayout.Button("Hide Base"))
                globalVrService.DebugBaseStations(false);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Find Warping"))
                warping = FindObjectOfType<LeapVRTemporalWarping>();
            GUILayout.EndHorizontal();
            if (warping != null)
            {
                // Toggle returns the new state on each pass, so assigning it straight back is how
                // a click reaches the component.
                warping.allowManualDeviceOffset = GUILayout.Toggle(warping.allowManualDeviceOffset, "Allow Manual Offset");

                GUILayout.BeginHorizontal();
                // The range in the label is display text only; nothing in this method clamps the
                // value.
                GUILayout.Label("Y Axis: -0.5f, 0.5f");
                // Text that is not a number, such as an empty field or a lone minus sign while
                // typing, keeps the previous value.
                warping.deviceOffsetYAxis = ParseField(GUILayout.TextField(warping.deviceOffsetYAxis.ToString()), warping.deviceOffsetYAxis);
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Z Axis: -0.5f, 0.5f");
                // Each field is rebuilt from the float on every pass, so the text shows the
                // value's ToString form rather than the raw typed characters.
                warping.deviceOffsetZAxis = ParseField(GUILayout.TextField(warping.deviceOffsetZAxis.ToString()), warping.deviceOffsetZAxis);
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Tilt: -90f, 90f");
                warping.deviceTiltXAxis = ParseField(GUILayout.TextField(warping.deviceTiltXAxis.ToString()), warping.deviceTiltXAxis);
                GUILayout.EndHorizontal();
            }

            GUILayout.EndScrollView();
        }
    }
}
