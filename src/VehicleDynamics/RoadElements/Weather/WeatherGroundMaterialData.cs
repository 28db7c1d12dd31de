using System;
using UnityEngine;

namespace VehicleDynamics.RoadElements.Weather
{
    /// <summary>
    /// A ground's grip and drag under one weather; the grip may vary with the weather's
    /// intensity through a curve.
    /// </summary>
    [Serializable]
    public class WeatherGroundMaterialData
    {
        public enum Weather
        {
            Dry,
            Wet,
            Icy,
            Aquaplaning
        }

        public Weather weather;
        public float grip = 1f;
        public float drag;
        public AnimationCurve gripByIntensity;

        public float GetGrip(float intensity)
        {
            return gripByIntensity != null && gripByIntensity.length > 0 ? grip * gripByIntensity.Evaluate(intensity) : grip;
        }

        public float GetDrag()
        {
            return drag;
        }
    }
}
