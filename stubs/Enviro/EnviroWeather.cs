// Stand-in for Enviro's weather module: the presets of the sky, the prefabs built from them and the active one.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EnviroWeather
{
    public List<EnviroWeatherPreset> weatherPresets = new List<EnviroWeatherPreset>();
    public List<EnviroWeatherPrefab> WeatherPrefabs = new List<EnviroWeatherPrefab>();
    public EnviroWeatherPreset currentActiveWeatherPreset;
    public EnviroZone currentActiveZone;

    /// <summary>Builds one weather prefab per preset under the effects holder, with the preset's particle systems.</summary>
    internal void Build(Transform effectsHolder)
    {
        if (WeatherPrefabs.Count > 0) return;
        foreach (var preset in weatherPresets)
        {
            var prefab = new GameObject(preset.Name).AddComponent<EnviroWeatherPrefab>();
            prefab.transform.SetParent(effectsHolder);
            prefab.weatherPreset = preset;
            foreach (var effect in preset.effectSystems)
                if (effect.prefab != null)
                    prefab.effectSystems.Add(Object.Instantiate(effect.prefab, prefab.transform).GetComponentInChildren<ParticleSystem>());
            WeatherPrefabs.Add(prefab);
        }
        if (currentActiveWeatherPreset == null && weatherPresets.Count > 0) currentActiveWeatherPreset = weatherPresets[0];
    }
}
