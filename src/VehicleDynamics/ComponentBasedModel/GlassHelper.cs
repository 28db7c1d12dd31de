using System.Linq;
using System.Text.RegularExpressions;
using TellaDor.Services.EnvironmentService;
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// Writes the weather into the vehicle's glass materials: rain on the glass when it rains, as
    /// strong as the weather's intensity (none, low, moderate, high: 0, 1/3, 2/3, 1), unless the
    /// weather is not allowed by the environment setting or a ceiling keeps the rain off; and the
    /// inside's fog.
    /// </summary>
    public abstract class GlassHelper
    {
        private static readonly Regex GlassShader = new Regex("CustomShaders/Vehicles/(JALTALORGlass|Glass|Windshield)", RegexOptions.IgnoreCase);
        private readonly IEnvironmentService _environmentService;
        private readonly EnvironmentSetting _setting;
        protected readonly Material[] glassMaterials;

        public bool RainFallAllowed { get; set; } = true;

        protected GlassHelper(IEnvironmentService environmentService, SkinnedMeshRenderer mesh, EnvironmentSetting setting)
        {
            _environmentService = environmentService;
            _setting = setting;
            glassMaterials = mesh.materials.Where(material => ObjectUtil.IsNotNull(material) && GlassShader.IsMatch(material.shader.name)).ToArray();
        }

        public void OnWeather(EnvironmentParams.TWeather weather)
        {
            float rain = 0f;
            if (weather == EnvironmentParams.TWeather.RAINY && RainFallAllowed && IsAllowed(weather))
                rain = (int)_environmentService.EnvironmentConfig.CurrentIntensity / 3f;
            foreach (var glass in glassMaterials) SetRain(glass, rain);
        }

        public void DisabledOnWeather()
        {
            foreach (var glass in glassMaterials) SetRain(glass, 0f);
        }

        public void SetInteriorGlassState(GLASS_STATE glassState)
        {
            foreach (var glass in glassMaterials) glass.SetFloat("_Vaho", glassState == GLASS_STATE.FOGGED ? 1f : 0f);
        }

        private bool IsAllowed(EnvironmentParams.TWeather weather)
        {
            int index = _setting == null ? -1 : _setting.WeatherAllowed.IndexOf(weather);
            return index < 0 || _setting.IsWeatherAllowed[index];
        }

        /// <summary>
        /// Writes the rain's strength (0 to 1) into the properties of this helper's shader.
        /// </summary>
        protected abstract void SetRain(Material glass, float rain);
    }
}
