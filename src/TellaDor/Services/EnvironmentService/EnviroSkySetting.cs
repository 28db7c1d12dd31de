/*
 * Defines a settings asset that maps each weather and intensity pair to an Enviro weather preset
 * plus light-shaft settings. The constructor adds a default entry for each pair listed in
 * EnvironmentConditions.IntensityDefault and skips pairs already present. Keys compare by weather
 * and intensity through a custom comparer. That lets a freshly built key, such as the one
 * EnviroSkyManager.Apply creates, find the stored entry.
 */
using System;
using Assets.tellador.CommonTools.Utils;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [Serializable]
    [CreateAssetMenu(fileName = "EnviroSkySetting.asset", menuName = "ScenerySetting/Enviro Sky Setting",
        order = 2000)]
    public class EnviroSkySetting : TellaDor.Services.SceneryService.ScenerySetting
    {
        [SerializeField]
         private SerializeDictionaryEnviroSky _setting = new SerializeDictionaryEnviroSky();

        public EnviroSkySetting()
        {
           
            //Se inicializa el diccionario con los valores por defecto
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TWeather)).Length; i++)
            {
               // Indices 0..count-1 are cast to the enum, so each weather value is reached only if
               // the values run contiguously from zero.
               EnvironmentParams.TWeather weather = (EnvironmentParams.TWeather) i;
                var intensityValues = EnvironmentConditions.IntensityDefault[weather];
                for (int j = 0; j < intensityValues.Count; j++)
                {
                    var intensity = intensityValues[j];
                    WeatherIntensityKey key = new WeatherIntensityKey(weather, intensity);
                    // The comparer makes ContainsKey match by value, so each pair is added at most
                    // once.
                    if (!Setting.ContainsKey(key))
                        Setting.Add(key, new EnviroSkyModifier());
                }
            }
        }

        public SerializeDictionary<WeatherIntensityKey, EnviroSkyModifier> Setting => _setting;
        
        [Serializable]
        public class SerializeDictionaryEnviroSky : SerializeDictionary<WeatherIntensityKey, EnviroSkyModifier>
        {
            public SerializeDictionaryEnviroSky() : base(new WeatherIntensityKey.EqualityComparer())
            {
            }
        }
    }
    
    [Serializable]
    public class WeatherIntensityKey 
    {
        [SerializeField]
        private string _id;
        [SerializeField]
        private EnvironmentParams.TWeather _weather;
        [SerializeField]
        private EnvironmentParams.TIntensity _intensity;
        /// <summary>
        /// Not read by EqualityComparer, so keys that differ only in this flag are equal.
        /// </summary>
        [SerializeField]
        private bool _isExpanded;
        /// <summary>
        /// A key built without arguments starts as SUNNY with intensity NONE.
        /// </summary>
        public WeatherIntensityKey()
        {
            ChangeKey(EnvironmentParams.TWeather.SUNNY, EnvironmentParams.TIntensity.NONE);
        }
        
        public WeatherIntensityKey(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
            ChangeKey(weather, intensity);
        }
        
        public void ChangeKey(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
            // Built from the enum names, e.g. SUNNY and NONE give "SUNNY NONE"; it plays no part
            // in equality.
            this._id = weather + " " + intensity;
            this._weather = weather;
            this._intensity = intensity;
        }

        public EnvironmentParams.TWeather Weather => _weather;
        public EnvironmentParams.TIntensity Intensity => _intensity;
        public string Id => _id;
        public bool IsExpanded { get => _isExpanded; set => _isExpanded = value; }

        public class EqualityComparer : System.Collections.Generic.IEqualityComparer<WeatherIntensityKey>
        {
            public bool Equals(WeatherIntensityKey x, WeatherIntensityKey y)
            {
                // == is reference equality here, so the same instance or two nulls match at once;
                // if only one argument is null, reading its Weather throws.
                return x == y || (x.Weather == y.Weather && x.Intensity == y.Intensity);
            }

            public int GetHashCode(WeatherIntensityKey obj)
            {
                // XOR of the enum values; e.g. (1,1) and (0,0) both hash to 0, which only affects
                // lookup speed because Equals decides.
                return (int) obj.Weather ^ (int) obj.Intensity;
            }
        }
    }

    [Serializable]
    public class EnviroSkyModifier
    {
        [SerializeField]
        private EnviroWeatherPreset _weatherPreset;
        [SerializeField]
        private EnviroLightShaftsSettings _lightShaftSettings;

        public EnviroSkyModifier()
        {
            // A new entry has light-shaft settings but a null WeatherPreset until one is assigned.
            LightShaftSettings = new EnviroLightShaftsSettings();
        }
        
        public EnviroWeatherPreset WeatherPreset { get => _weatherPreset; set => _weatherPreset = value; }
        public EnviroLightShaftsSettings LightShaftSettings { get => _lightShaftSettings; set => _lightShaftSettings = value; }
    }
}
