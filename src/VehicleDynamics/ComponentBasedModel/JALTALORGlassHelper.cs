using TellaDor.Services.EnvironmentService;
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// The project's own glass shader: rain drops and the static rain on the glass.
    /// </summary>
    public class JALTALORGlassHelper : GlassHelper
    {
        public JALTALORGlassHelper(IEnvironmentService environmentService, GameObject vehicle, SkinnedMeshRenderer mesh, EnvironmentSetting setting)
            : base(environmentService, mesh, setting)
        {
        }

        protected override void SetRain(Material glass, float rain)
        {
            glass.SetFloat("_RainDropIntensity", rain);
            glass.SetFloat("_StaticRainIntensity", rain);
        }
    }
}
