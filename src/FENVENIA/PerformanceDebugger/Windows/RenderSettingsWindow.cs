/*
 * Debug window that edits the global RenderSettings: fog on or off, and sliders for fog density,
 * ambient intensity and reflection intensity. Each change applies at once.
 */
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// Fog, ambient and reflection intensity of the scene's render settings, applied live.
    /// </summary>
    public class RenderSettingsWindow : BaseWindow
    {
        private Vector2 size = new Vector2(250, 250);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            RenderSettings.fog = GUILayout.Toggle(RenderSettings.fog, "Fog");
            // Three decimals suit the small range, e.g. 0.0457 shows as 0.046.
            GUILayout.Label(string.Format("Fog Density {0:0.000}", RenderSettings.fogDensity));
            RenderSettings.fogDensity = GUILayout.HorizontalSlider(RenderSettings.fogDensity, 0, 0.1f);
            GUILayout.Label(string.Format("Ambient Intensity {0:0.00}", RenderSettings.ambientIntensity));
            // Ambient intensity spans 0 to 8; reflection intensity below spans 0 to 1.
            RenderSettings.ambientIntensity = GUILayout.HorizontalSlider(RenderSettings.ambientIntensity, 0, 8);
            GUILayout.Label(string.Format("Reflection Intensity {0:0.00}", RenderSettings.reflectionIntensity));
            RenderSettings.reflectionIntensity = GUILayout.HorizontalSlider(RenderSettings.reflectionIntensity, 0, 1);
        }
    }
}
