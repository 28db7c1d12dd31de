// Stand-in for Enviro's sky manager: the active instance (lite or HD), its weather and the weather change event.
using UnityEngine;

public class EnviroSkyMgr : MonoBehaviour
{
    public enum EnviroSkyVersion { None, LW, HD }

    public delegate void ZoneWeatherChanged(EnviroWeatherPreset weatherType, EnviroZone zone);

    public static EnviroSkyMgr instance;
    public event ZoneWeatherChanged OnZoneWeatherChanged;

    public EnviroSkyVersion currentEnviroSkyVersion;
    public EnviroSky enviroHDInstance;
    public EnviroSkyLite enviroLWInstance;
    public EnviroComponents Components = new EnviroComponents();
    public EnviroLightShaftsSettings LightShaftsSettings = new EnviroLightShaftsSettings();
    private readonly EnviroWeather noInstanceWeather = new EnviroWeather();

    /// <summary>The weather of the active instance.</summary>
    public EnviroWeather Weather => currentEnviroSkyVersion == EnviroSkyVersion.LW && enviroLWInstance != null ? enviroLWInstance.Weather
        : currentEnviroSkyVersion == EnviroSkyVersion.HD && enviroHDInstance != null ? enviroHDInstance.Weather : noInstanceWeather;

    void Awake()
    {
        instance = this;
        if (Components.windZone == null) Components.windZone = gameObject.AddComponent<WindZone>();
    }

    public void ActivateLWInstance()
    {
        if (enviroLWInstance == null) enviroLWInstance = GetComponentInChildren<EnviroSkyLite>();
        currentEnviroSkyVersion = EnviroSkyVersion.LW;
        Weather.Build(enviroLWInstance != null ? enviroLWInstance.EffectsHolder.transform : transform);
    }

    public void ActivateHDInstance()
    {
        if (enviroHDInstance == null) enviroHDInstance = GetComponentInChildren<EnviroSky>();
        currentEnviroSkyVersion = EnviroSkyVersion.HD;
        Weather.Build(enviroHDInstance != null ? enviroHDInstance.EffectsHolder.transform : transform);
    }

    /// <summary>Makes the preset of that name the active one and raises the zone weather change; an unknown name changes nothing.</summary>
    public void ChangeWeather(string weatherName)
    {
        var preset = Weather.weatherPresets.Find(p => p.Name == weatherName);
        if (preset == null || preset == Weather.currentActiveWeatherPreset) return;
        Weather.currentActiveWeatherPreset = preset;
        OnZoneWeatherChanged?.Invoke(preset, Weather.currentActiveZone);
    }
}
