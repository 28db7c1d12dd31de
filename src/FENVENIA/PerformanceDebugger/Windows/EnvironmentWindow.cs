/*
 * Debug window over the injected environment service. When the service has a config, it shows the
 * current daytime, weather, intensity and wind. Its buttons step daytime and weather and lower or
 * raise the intensity.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The current daytime, weather and intensity, stepped through the environment service.
    /// </summary>
    public class EnvironmentWindow : BaseWindow
    {
        [Inject]
        private IEnvironmentService environmentService;

        private Vector2 size = new Vector2(250, 250);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            var config = environmentService.EnvironmentConfig;
            // Without a config only the labels are skipped; the buttons below still call the
            // service.
            if (config != null)
            {
                GUILayout.Label("Daytime: " + config.CurrentDaytime);
                GUILayout.Label("Weather: " + config.CurrentWeather);
                GUILayout.Label("Intensity: " + config.CurrentIntensity);
                GUILayout.Label("Wind: " + config.CurrentIntensityWind);
            }

            if (GUILayout.Button("Next Daytime"))
                environmentService.NextDaytime();
            if (GUILayout.Button("Next Weather"))
                environmentService.NextWeather();

            // Puts the two intensity buttons on one row; Begin and End must stay paired within the
            // pass.
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Intensity -"))
                environmentService.DownIntensity();
            if (GUILayout.Button("Intensity +"))
                environmentService.UpIntensity();
            GUILayout.EndHorizontal();
        }
    }
}
