using TellaDor.Services.EnvironmentService;
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// The rainy windshield shader: its static and running drops, sized as the windshield's
    /// config says, as strong as the rain.
    /// </summary>
    public class WindshieldHelper : GlassHelper
    {
        private readonly WindshieldConfig _config;

        public WindshieldHelper(IEnvironmentService environmentService, SkinnedMeshRenderer mesh, EnvironmentSetting setting, WindshieldConfig config)
            : base(environmentService, mesh, setting)
        {
            _config = config;
        }

        protected override void SetRain(Material glass, float rain)
        {
            glass.SetFloat("_StaticRainIntensity", rain);
            glass.SetFloat("_RainDropIntensity", rain);
            glass.SetFloat("_StaticDropsGrid", _config.staticDropsGrid);
            glass.SetFloat("_StaticDropsSize", _config.staticDropsSize);
            glass.SetFloat("_DynamicDropsGrid", _config.dynamicDropsGrid);
            glass.SetFloat("_DynamicDropSize", _config.dynamicDropSize);
        }
    }
}
