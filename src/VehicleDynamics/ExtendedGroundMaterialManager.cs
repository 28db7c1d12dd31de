/*
 * Builds one physics GroundMaterial per configured ground and keeps them tuned to the current
 * weather. InitializationManager must run before any lookup; until then the material array is
 * empty and GetGroundMaterial returns null. Weather, intensity and chains are stored, and all
 * three are applied again to every ground whenever any one changes. Tyre pressure goes only to
 * grounds in the given categories, while snow level and rumble are only stored.
 */
using System.Linq;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using VehicleDynamics.RoadElements.Weather;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The scene's grounds: each physic material's grip and drag under the current weather, with
    /// the tyre pressure offsets and the chains.
    /// </summary>
    public class ExtendedGroundMaterialManager : GroundMaterialManagerBase
    {
        public ExtendedGroundMaterial[] groundMaterials = new ExtendedGroundMaterial[0];

        private GroundMaterial[] materials = new GroundMaterial[0];
        private bool rumbleEffect;
        private bool chains;
        private WeatherGroundMaterialData.Weather weather = WeatherGroundMaterialData.Weather.Dry;
        private float intensity;

        public ExtendedGroundMaterial[] GroundMaterials => groundMaterials;
        public WeatherGroundMaterialData.Weather CurrentWeather => weather;
        public float CurrentIntensity => intensity;
        public ThicknessSnowMode SnowLevel { get; private set; }

        public bool RumbleEffect => rumbleEffect;

        /// <summary>
        /// Gives each ground its physics ground material.
        /// </summary>
        public void InitializationManager()
        {
            // Materials are built in the same order as groundMaterials, so index i of each array
            // belongs to the same ground. Running this again replaces every material with a new
            // object.
            materials = groundMaterials.Select(g => new GroundMaterial { physicMaterial = g.physicMaterial }).ToArray();
            for (int i = 0; i < groundMaterials.Length; i++)
                groundMaterials[i].Setup(materials[i]);
            ApplyWeather();
        }

        public void ActivateRumbleEffect(bool active)
        {
            rumbleEffect = active;
        }

        public PhysicMaterial[] GetExistentPhysicMaterials()
        {
            return groundMaterials.Select(g => g.physicMaterial).Where(m => m != null).ToArray();
        }

        public ExtendedGroundMaterial GetExtendedGroundMaterial(string name)
        {
            // Returns the first ground with that name, or null when none matches.
            return groundMaterials.FirstOrDefault(g => g.name == name);
        }

        public void UpdateWeather(WeatherGroundMaterialData.Weather weather, float intensity)
        {
            this.weather = weather;
            this.intensity = intensity;
            ApplyWeather();
        }

        public void UpdateSnowLevel(ThicknessSnowMode snowLevel)
        {
            SnowLevel = snowLevel;
        }

        /// <summary>
        /// Chains keep the grip of dry ground on icy ground.
        /// </summary>
        public void UpdateWeatherWithChains(bool activeChains)
        {
            chains = activeChains;
            ApplyWeather();
        }

        public void UpdateTirePressure(float pressureRatio, ExtendedGroundMaterial.GroundCategory[] categories)
        {
            // A ground whose category is not in the array keeps its previous pressure setting.
            foreach (var ground in groundMaterials.Where(g => categories.Contains(g.groundCategory)))
                ground.UpdateTirePressure(pressureRatio);
        }

        public GroundMaterial GetGroundMaterial(PhysicMaterial physicMaterial)
        {
            // Matches by reference and returns the first hit, so two grounds sharing one physic
            // material both resolve to the earlier one. A material that is not found gives null.
            return materials.FirstOrDefault(m => m.physicMaterial == physicMaterial);
        }

        public override GroundMaterial GetGroundMaterial(VehicleBase vehicle, GroundMaterialHit groundHit)
        {
            return GetGroundMaterial(groundHit.physicMaterial);
        }

        private void ApplyWeather()
        {
            // Chains turn Icy into Dry: with chains on and Icy weather, every ground gets Dry at
            // the stored intensity. Any other weather passes through unchanged.
            var applied = chains && weather == WeatherGroundMaterialData.Weather.Icy ? WeatherGroundMaterialData.Weather.Dry : weather;
            foreach (var ground in groundMaterials)
                if (ground.weathers != null) ground.SetWeather(applied, intensity);
        }
    }
}
