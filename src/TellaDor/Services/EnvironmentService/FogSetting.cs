/*
 * Fog configuration asset keyed by weather and intensity. The constructor walks every TWeather
 * value and asks EnvironmentConditions.IntensityDefault which intensities that weather uses. It
 * then adds a default FogModifier for each pair not already present. Key matching goes through the
 * WeatherIntensityKey comparer passed to the dictionary base, for ContainsKey here and for every
 * later lookup.
 */
using Assets.tellador.CommonTools.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [Serializable]
    [CreateAssetMenu(fileName = "FogSetting.asset", menuName = "Fog Setting", order = 2000)]
    public class FogSetting : ModifierEnvironment
    {
        public SerializeDictionary<WeatherIntensityKey, FogModifier> Setting => _setting;

        public FogSetting()
        {
            _modifierType = EnvironmentParams.TModifiers.FOG;
            // Weather values are the indices 0..count-1 cast to TWeather, with count taken from
            // Enum.GetNames.
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TWeather)).Length; i++)
            {
                EnvironmentParams.TWeather weather = (EnvironmentParams.TWeather)i;
                List<EnvironmentParams.TIntensity> weatherIntensity = EnvironmentConditions.IntensityDefault[weather];

                for (int j = 0; j < weatherIntensity.Count; j++)
                {
                    EnvironmentParams.TIntensity intensity = weatherIntensity[j];
                    WeatherIntensityKey weatherIntensityKey = new WeatherIntensityKey(weather, intensity);
                    // This guard stops a repeated intensity in a weather's default list from
                    // adding a second entry for the same key.
                    if (!Setting.ContainsKey(weatherIntensityKey))
                        Setting.Add(weatherIntensityKey, new FogModifier());
                }
            }
        }

        public override EnvironmentParams.TModifiers ModifierType => _modifierType;

        [Serializable]
        public class SerializeDictionary : SerializeDictionary<WeatherIntensityKey, FogModifier>
        {
            public SerializeDictionary() : base(new WeatherIntensityKey.EqualityComparer()) { }
        }

        [SerializeField]
        private SerializeDictionary _setting = new SerializeDictionary();
    }
}
