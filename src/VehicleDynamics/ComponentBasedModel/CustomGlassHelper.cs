using TellaDor.Services.EnvironmentService;
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// The Amplify glass shader: the rain's refraction and the static rain on the glass.
    /// </summary>
    public class CustomGlassHelper : GlassHelper
    {
        public CustomGlassHelper(IEnvironmentService environmentService, GameObject vehicle, SkinnedMeshRenderer mesh, EnvironmentSetting setting)
            : base(environmentService, mesh, setting)
        {
        }

        protected override void SetRain(Material glass, float rain)
        {
            glass.SetFloat("_RainRefractionIntensity", rain);
            glass.SetFloat("_StaticRainIntensity", rain);
        }
    }
}
