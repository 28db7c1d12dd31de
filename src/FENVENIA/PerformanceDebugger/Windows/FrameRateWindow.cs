/*
 * Debug window over the injected frame-rate service. It shows the measured FPS and edits the
 * refresh time with a slider. It lists the four frame-rate thresholds when a rate setting exists,
 * and switches the cameras on or off.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The frame-rate service: the frame rate it measures, its refresh time and the frame rates at
    /// which it lowers the cameras' rendering.
    /// </summary>
    public class FrameRateWindow : BaseWindow
    {
        [Inject]
        private IFrameRateService frameRateService;

        private Vector2 size = new Vector2(250, 250);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            GUILayout.Label("Current FPS: " + frameRateService.CurrentFps);

            GUILayout.Label(string.Format("Refresh Time {0:0.00} s", frameRateService.WaitingTimeToRefresh));
            // The slider spans 0.1 to 5 seconds and writes its result back to the service on every
            // pass.
            frameRateService.WaitingTimeToRefresh = GUILayout.HorizontalSlider(frameRateService.WaitingTimeToRefresh, 0.1f, 5);

            var setting = frameRateService.RateSetting;
            // Without a rate setting only the threshold labels are skipped.
            if (setting != null)
            {
                GUILayout.Label("High: " + setting.HighFrameRate);
                GUILayout.Label("Mid High: " + setting.MidHighFrameRate);
                GUILayout.Label("Mid Low: " + setting.MidLowFrameRate);
                GUILayout.Label("Low: " + setting.LowFrameRate);
            }

            GUILayout.BeginHorizontal();
            // EnableCameras is called only on the pass where a button is clicked.
            if (GUILayout.Button("Enable Cameras"))
                frameRateService.EnableCameras(true);
            if (GUILayout.Button("Disable Cameras"))
                frameRateService.EnableCameras(false);
            GUILayout.EndHorizontal();
        }
    }
}
