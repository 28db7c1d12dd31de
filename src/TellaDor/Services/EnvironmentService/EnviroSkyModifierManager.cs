/*
 * Applies one weather and intensity entry to the global Enviro sky: it switches weather by the
 * preset's name and copies its light-shaft intensity.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    class EnviroSkyModifierManager
    {
        public void Apply(EnviroSkyModifier preset)
        {
            EnviroSkyMgr.instance.ChangeWeather(preset.WeatherPreset.Name);
            EnviroSkyMgr.instance.LightShaftsSettings.intensity = preset.LightShaftSettings.intensity;
        }
    }
}
