using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// Frames per second and frame time of the last frame, read fresh every repaint.
    /// </summary>
    public class FPSWindow : BaseWindow
    {
        private Vector2 size = new Vector2(200, 90);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            // Unscaled, so a paused or slowed simulation still shows the real frame rate.
            var frameTime = Time.unscaledDeltaTime;
            GUILayout.Label(string.Format("FPS: {0:0}", frameTime > 0 ? 1f / frameTime : 0f));
            GUILayout.Label(string.Format("Frame Time: {0:0.0} ms", frameTime * 1000f));
        }
    }
}
