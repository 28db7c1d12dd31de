/*
 * Holds a debug environment preset that stores only a weather value and one intensity. Weather,
 * rain and snow intensity come from those two fields, Daytime is fixed and ConfigurationId can be
 * set. The remaining get-only properties are never assigned, so each returns its type's default:
 * null, zero, false or an all-zero Color or Vector3.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;
using Object = UnityEngine.Object;

public class DebugEnvironmentPreset
{
    /// <summary>
    /// Exposed read-write through Weather and left at the enum's zero value by the parameterless
    /// constructor.
    /// </summary>
    private TWeather weather;
    /// <summary>
    /// The single value behind both RainIntensity and SnowIntensity, and 0 when the parameterless
    /// constructor is used.
    /// </summary>
    private float intensity;

    public DebugEnvironmentPreset(TWeather weather, float intensity)
    {
        this.weather = weather;
        this.intensity = intensity;
    }
        
    /// <summary>
    /// Leaves weather at the enum's zero value and intensity at 0, so RainIntensity and
    /// SnowIntensity both read 0.
    /// </summary>
    public DebugEnvironmentPreset()
    {
            
    }
        
    public TWeather Weather { get => weather; set => weather = value; }
    /// <summary>
    /// Rain and snow share one stored value, so new DebugEnvironmentPreset(w, 0.7f) reports 0.7 for
    /// both regardless of which weather w is.
    /// </summary>
    public float RainIntensity => intensity;
    public float SnowIntensity => intensity;
    /// <summary>
    /// Get-only auto-properties with no initializer and no assignment in either constructor, so
    /// Path, Folder and those below return defaults.
    /// </summary>
    public string Path { get; }
    public string ConfigurationId { get; set; }
    public string Folder { get; }
    /// <summary>
    /// Returns DAY whatever weather was given.
    /// </summary>
    public TDaytime Daytime => TDaytime.DAY;
    public Material SkyboxMaterial { get; }
    public float SunSize { get; }
    public float AtmosphereThickness { get; }
    public Color SkyTint { get; }
    public Color Ground { get; }
    public float Exposure { get; }
    public Color TintColor { get; }
    public float RotationSky { get; }
    public Cubemap CubemapSky { get; }
    public float AmbientIntensity { get; }
    public float ReflectionIntensity { get; }
    public int ReflectionBounces { get; }
    public Light SunLight { get; }
    public Vector3 RotationLight { get; }
    public Color ColorSun { get; }
    public float IntensitySun { get; }
    public int BounceIntensitySun { get; }
    public Texture2D Cookie { get; }
    public float WetAssetIntensity { get; }
    public float SnowyAssetIntensity { get; }
    public bool WeatherParticles { get; }
    public Color FogColor { get; }
    public float FogDensity { get; }
    public float StartDistanceFog { get; }
    public float DipFogDensity { get; }
    public float BeamFogDensity { get; }
    public float AntifogDensity { get; }
    public WindZone WindZone { get; }
    public float MainWind { get; }
    
    /// <summary>
    /// Every post-processing toggle in this group reads false and every numeric setting reads 0.
    /// </summary>
    public bool ToggleCandelaSSRR { get; } 
    public bool ToggleTonemapping { get; } 
    public float ExposureAdjustmentTonemapping { get; } 
    public bool ToggleSsao { get; } 
    public float RadiusSsao { get; } 
    public bool ToggleSunShafts { get; } 
    public Color SunColorSunShafts { get; } 
    public Color SunThresholdSunShafts { get; } 
    public float SunShaftIntensitySunShafts { get; } 
    public bool ToggleVaca { get; } 
    public float IntensityVaca { get; } 
    public float ChromaticAberrationVaca { get; } 
    public bool ToggleBloom { get; } 
    public float IntensityBloom { get; } 
    public float ThresholdBloom { get; } 
    public bool ToggleAntialiasing { get; } 
    public float EdgeThresholdMinAntialiasing { get; }
    public float EdgeThresholdAntialiasing { get; }
    public float EdgeSharpnessAntialiasing { get; }
    public float ArtificialLight { get; }
    
    /// <summary>
    /// Like the groups above, these driving and lighting flags read false and the numbers read
    /// zero.
    /// </summary>
    public bool ActivateEmissionLight { get; }
    public float BrightnessEmissionLight { get; }
    public Color ColorEmissionLight { get; }
    public Vector3 WindForce { get; }
    public float Adherence { get; }
    public bool CarLightsRequired { get; }
    public bool AntifogLightsRequired { get; }
    public bool WipersRequired { get; }
    public bool BeamLightsForbidden { get; }
    public bool CautiousDriving { get; }
    public bool BadWeather { get; }
}
