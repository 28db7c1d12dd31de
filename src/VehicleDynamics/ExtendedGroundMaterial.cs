/*
 * Holds the per-surface settings for one ground material and rewrites the grip and drag of a
 * VehiclePhysics.GroundMaterial to match the current weather. Setup must run first: it keeps the
 * live material and a second one from GroundUtils.Copy as the baseline. SetWeather then overwrites
 * grip and drag and reapplies the last tire-pressure offset through UpdateTirePressure.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using VehicleDynamics.Helpers;
using VehicleDynamics.RoadElements.Weather;

namespace VehicleDynamics
{
    [Serializable]
    public class ExtendedGroundMaterial
    {
        public enum GroundCategory
        {
            Road,
            Trail,
            Sand,
            Wadding,
            Grass,
            Ice
        }

        public string name;

        public PhysicMaterial physicMaterial;
        public List<WeatherGroundMaterialData> weathers;
        [Range(0f, 1f)]
        public float rough = 0f;

        public bool hasRumbleEffect;
        public GroundCategory groundCategory;

        private VehiclePhysics.GroundMaterial groundMaterial;
        private VehiclePhysics.GroundMaterial groundMaterialWithoutModifying;
        private float _gripOffset = 0f;

        public void Setup(VehiclePhysics.GroundMaterial groundMaterial)
        {
            this.groundMaterial = groundMaterial;
            this.groundMaterialWithoutModifying = GroundUtils.Copy(groundMaterial, null);
        }

        /// <summary>
        /// Blends linearly by intensity. Example: intensity 0.25, weather grip 0.6 and dry grip 1.0
        /// give 0.25 * 0.6 + 0.75 * 1.0 = 0.9. With no entry for the requested weather, grip and
        /// drag fall back to the baseline stored by Setup.
        /// </summary>
        public void SetWeather(WeatherGroundMaterialData.Weather weather, float intensity)
        {
            // Fetch the weather that matches current weather state
            var weatherData = weathers.FirstOrDefault(w => w.weather == weather);
            // Fetch the dry weather to lerp from
            var dryData = weathers.FirstOrDefault(w => w.weather == WeatherGroundMaterialData.Weather.Dry);

            // Blend grip and drag of the current weather with the dry weather by intensity
            if (weatherData != null)
            {
                if(dryData != null)
                {
                    groundMaterial.grip = (intensity * weatherData.GetGrip(intensity)) + (1f - intensity) * dryData.GetGrip(intensity);
                    groundMaterial.drag = (intensity * weatherData.GetDrag()) + (1f - intensity) * dryData.GetDrag();
                }
                else
                {
                    groundMaterial.grip = weatherData.GetGrip(intensity);
                    groundMaterial.drag = weatherData.GetDrag();
                }
            }
            else
            {
                groundMaterial.grip = groundMaterialWithoutModifying.grip;
                groundMaterial.drag = groundMaterialWithoutModifying.drag;
            }

            // Grip was just overwritten, so the stored offset is added back here; without this
            // step the tire-pressure change would vanish on every weather update.
            UpdateTirePressure(_gripOffset);
        }

        public bool IsValid()
        {
            if (weathers != null)
            {
                HashSet<WeatherGroundMaterialData.Weather> added = new HashSet<WeatherGroundMaterialData.Weather>();
                // HashSet.Add returns false for a weather already seen, so only the second and
                // later entries of one weather pass the filter, and Any stops at the first of
                // them.
                var repeated = weathers.Where(w => !added.Add(w.weather));
                return !repeated.Any();
            }
            else return true;
        }

        /// <summary>
        /// Adds the offset onto whatever grip holds now, so repeated calls stack unless grip is
        /// reset first, as SetWeather does; only the remembered copy is clamped at zero.
        /// </summary>
        internal void UpdateTirePressure(float gripOffset)
        {
            _gripOffset = gripOffset < 0f ? 0f : gripOffset;
            groundMaterial.grip += gripOffset;
        }

    }
}
