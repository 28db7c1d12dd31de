// Stand-in for Code Stage's Advanced FPS Counter: the on-screen counter component, shown or hidden through enabled; while enabled it counts the frames each half second of the clock and draws the frames per second on the IMGUI screen (renderer stand-in).
using UnityEngine;

namespace CodeStage.AdvancedFPSCounter
{
    public class AFPSCounter : MonoBehaviour
    {
        private const float Interval = 0.5f;

        private int frames;
        private float elapsed;
        private int fps;

        private void Update()
        {
            frames++;
            elapsed += Time.unscaledDeltaTime;
            if (elapsed < Interval) return;
            fps = Mathf.RoundToInt(frames / elapsed);
            frames = 0;
            elapsed = 0f;
        }

        private void OnGUI()
        {
            GUI.Label(new Rect(0f, 0f, 100f, 20f), "FPS: " + fps, GUI.skin.label);
        }
    }
}
