using System;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.PostProcessing;
using TellaDor.Services.EnvironmentService.Shadow;
using TellaDor.Services.SceneryService;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.RoadElements.Weather;

/// <summary>
/// The scene's environment part, built in code: the environment installer with the environment
/// service, Enviro sky and environment events prefabs, the physic environment service with the
/// ground material manager (asphalt and degraded asphalt: dry, wet and icy) and the environment
/// setting with a default preset for each modifier.
/// </summary>
public static class StartEnvironment
{
    public const string SettingPath = "Settings/Environment";
    public const string SceneryPath = "Settings/BasicScenery";
    public const string EnviroSkySettingPath = "Settings/EnviroSky";

    public static EnvironmentInstaller AddEnvironmentInstaller(GameObject scene)
    {
        RegisterSetting();
        AddRoad();
        StartGrounds.AddGrounds();
        StartGrounds.AddRoadside();
        AddStreetLights();
        AddVegetation();
        var installer = scene.AddComponent<EnvironmentInstaller>();
        var settings = installer.environmentSettings;
        // The scene's own choice is the debug environment. An exercise whose scenario has the
        // DebugEnvironment value "0" selects the full environment (the installer's rule).
        settings.environmentType = EnvironmentInstaller.Settings.EnvironmentType.DebugUnity;
        settings.environmentService = Prefab("EnvironmentService", typeof(EnvironmentService));
        settings.debugEnvironmentService = Prefab("DebugEnvironmentService", typeof(DebugEnvironmentService));
        settings.tmEnvironmentService = Prefab("TMEnvironmentService", typeof(TMEnvironmentService));
        settings._enviroSky = EnviroSkyPrefab();
        settings._envEvents = Prefab("EnvEvents");
        var physic = Prefab("PhysicEnvironmentService", typeof(PhysicEnvironmentService)).GetComponent<PhysicEnvironmentService>();
        StartScene.Serialize(physic, "snowManager", new PhysicSnowManager());
        settings.physicEnvironmentServicePrefab = physic;
        var ground = Prefab("ExtendedGroundMaterialManager", typeof(ExtendedGroundMaterialManager), typeof(DragForceManager)).GetComponent<ExtendedGroundMaterialManager>();
        ground.groundMaterials = new[] { Ground("Asphalt"), Ground("DegradedAsphalt"), Ground(StartGrounds.Gravel, ExtendedGroundMaterial.GroundCategory.Trail), Ground(StartGrounds.ExpansionJoint) };
        settings.extendedGroundManagerPrefab = ground;
        return installer;
    }

    /// <summary>
    /// The scenery's road: an asphalt collider on the ground layer, its top at ground level under
    /// the whole circuit, whose material (like the scenery's allowed grounds) comes from the
    /// scenery bundle as a copy of the ground manager's.
    /// </summary>
    private static void AddRoad()
    {
        var scenery = ScriptableObject.CreateInstance<BasicScenerySetting>();
        scenery.SceneryCentre = new Vector3(0f, 0f, 1000f);
        scenery.allowedGrounds = new[] { new PhysicMaterial("Asphalt"), new PhysicMaterial(StartGrounds.ExpansionJoint) };
        Resources.Register(SceneryPath, scenery);
        var road = new GameObject("Road") { layer = LayerMask.NameToLayer("P_Ground") }.AddComponent<BoxCollider>();
        road.sharedMaterial = new PhysicMaterial("Asphalt");
        road.center = new Vector3(0f, -0.5f, 1000f);
        road.size = new Vector3(3000f, 1f, 3000f);
    }

    /// <summary>
    /// The scenery's vegetation: the Vegetation Studio manager with one vegetation system.
    /// </summary>
    private static void AddVegetation()
    {
        var vegetation = new GameObject("VegetationStudio");
        vegetation.SetActive(false);
        var manager = vegetation.AddComponent<AwesomeTechnologies.VegetationStudio.VegetationStudioManager>();
        manager.VegetationSystemList.Add(new GameObject("VegetationSystem").AddComponent<AwesomeTechnologies.VegetationStudio.VegetationSystem>());
        vegetation.SetActive(true);
    }

    /// <summary>
    /// The circuit's street lights: one light set, off until the environment lights it at any
    /// daytime but day.
    /// </summary>
    private static void AddStreetLights()
    {
        var streetLights = new GameObject("StreetLights");
        var lamp = new GameObject("Lamp");
        lamp.transform.SetParent(streetLights.transform, false);
        var set = lamp.AddComponent<LightSetController>();
        var light = lamp.AddComponent<Light>();
        light.enabled = false;
        StartScene.Serialize(set, "lightControllers", new[] { new LightSetController.LightController(light) });
        StartScene.Serialize(streetLights.AddComponent<LightSetControllerByEnvironment>(), "lightSetController", new[] { set });
    }

    private static void RegisterSetting()
    {
        var setting = ScriptableObject.CreateInstance<EnvironmentSetting>();
        var presets = new Dictionary<EnvironmentParams.TModifiers, Type>
        {
            { EnvironmentParams.TModifiers.SUNNY, typeof(SunnyModifier) },
            { EnvironmentParams.TModifiers.CLOUDY, typeof(CloudyModifier) },
            { EnvironmentParams.TModifiers.AQUAPLANING, typeof(AquaplaningModifier) },
            { EnvironmentParams.TModifiers.DEGRADED_ASPHALT, typeof(DegradedAsphaltModifier) },
            { EnvironmentParams.TModifiers.FOG, typeof(FogSetting) },
            { EnvironmentParams.TModifiers.HAIL, typeof(HailModifier) },
            { EnvironmentParams.TModifiers.ICY, typeof(IcyModifier) },
            { EnvironmentParams.TModifiers.OIL, typeof(OilModifier) },
            { EnvironmentParams.TModifiers.RAINY, typeof(RainyModifier) },
            { EnvironmentParams.TModifiers.SNOW, typeof(SnowModifier) },
            { EnvironmentParams.TModifiers.WIND, typeof(WindModifier) },
            { EnvironmentParams.TModifiers.DAYTIME, typeof(DaytimeModifier) },
            { EnvironmentParams.TModifiers.ICY_ADHERENCE, typeof(IcyAdherentModifier) }
        };
        foreach (var preset in presets)
            setting.Setting[preset.Key] = new EnvironmentModifier { ModifierEnvironment = (ModifierEnvironment)ScriptableObject.CreateInstance(preset.Value) };
        // What the daytime and wind presets hold: each daytime's hour and artificial light, the
        // wind's strength by intensity and its heading by direction (north, south, east, west).
        var daytime = (DaytimeModifier)setting.Setting[EnvironmentParams.TModifiers.DAYTIME].ModifierEnvironment;
        foreach (var (time, hour, light) in new[] { (EnvironmentParams.TDaytime.DAWN, 7f, 0.5f), (EnvironmentParams.TDaytime.DAY, 12f, 0f), (EnvironmentParams.TDaytime.DUSK, 19f, 0.5f), (EnvironmentParams.TDaytime.NIGHT, 23f, 1f) })
        {
            daytime.Dictionary[time].DaytimeHour = hour;
            daytime.Dictionary[time].ArtificialLight = light;
        }
        var wind = (WindModifier)setting.Setting[EnvironmentParams.TModifiers.WIND].ModifierEnvironment;
        for (int intensity = 0; intensity < wind.SetsModifier.Count; intensity++)
        {
            StartScene.Serialize(wind.SetsModifier[intensity], "_intensityWind", intensity / 3f);
            StartScene.Serialize(wind.SetsModifier[intensity], "_directionWind", new List<Vector3> { new Vector3(0f, 0f, 0f), new Vector3(0f, 180f, 0f), new Vector3(0f, 90f, 0f), new Vector3(0f, 270f, 0f) });
        }
        // Each weather's strength by intensity (none, low, moderate, high): rain, hail and snow
        // with their wet or snowy ground, and particles at any intensity but none.
        var rain = (RainyModifier)setting.Setting[EnvironmentParams.TModifiers.RAINY].ModifierEnvironment;
        var hail = (HailModifier)setting.Setting[EnvironmentParams.TModifiers.HAIL].ModifierEnvironment;
        var snow = (SnowModifier)setting.Setting[EnvironmentParams.TModifiers.SNOW].ModifierEnvironment;
        for (int intensity = 0; intensity < rain.SetsModifier.Count; intensity++)
        {
            float strength = intensity / 3f;
            foreach (var (sets, fields) in new (object, string[])[]
            {
                (rain.SetsModifier[intensity], new[] { "_rainIntensity", "_wetAssetIntensity" }),
                (hail.SetsModifier[intensity], new[] { "_hailIntensity", "_wetAssetIntensity" }),
                (snow.SetsModifier[intensity], new[] { "_snowIntensity", "_snowConeIntensity", "_winterIntensity" })
            })
            {
                foreach (var field in fields) StartScene.Serialize(sets, field, strength);
                if (!(sets is SnowModifier.Sets)) StartScene.Serialize(sets, "_weatherParticles", intensity > 0);
            }
        }
        Resources.Register(SettingPath, setting);
        // The scenery's shadow (150 m with two cascades at each daytime, 50 m more in a tunnel)
        // and post-processing (no profile at any daytime) settings.
        var shadow = ScriptableObject.CreateInstance<ShadowSetting>();
        shadow.TunnelDistanceMultiplier = 50f;
        foreach (var value in shadow.Setting.Values)
        {
            value.ShadowDistance = 150f;
            value.ShadowCascades = ShadowCascades.TwoCascades;
        }
        Resources.Register("Settings/Shadow", shadow);
        Resources.Register("Settings/PostProcessing", ScriptableObject.CreateInstance<PostProcessingSetting>());
    }

    /// <summary>
    /// The Enviro sky (the lite instance) with one weather preset per weather, and the Enviro
    /// setting that gives each weather and intensity its preset.
    /// </summary>
    private static GameObject EnviroSkyPrefab()
    {
        var sky = Prefab("EnviroSky", typeof(EnviroSkyMgr));
        var lite = new GameObject("EnviroSkyLite").AddComponent<EnviroSkyLite>();
        lite.transform.SetParent(sky.transform, false);
        var presets = new Dictionary<EnvironmentParams.TWeather, EnviroWeatherPreset>();
        foreach (EnvironmentParams.TWeather weather in Enum.GetValues(typeof(EnvironmentParams.TWeather)))
        {
            var preset = ScriptableObject.CreateInstance<EnviroWeatherPreset>();
            preset.Name = weather.ToString();
            presets[weather] = preset;
            lite.Weather.weatherPresets.Add(preset);
        }
        var setting = ScriptableObject.CreateInstance<EnviroSkySetting>();
        foreach (var entry in setting.Setting)
            entry.Value.WeatherPreset = presets[entry.Key.Weather];
        Resources.Register(EnviroSkySettingPath, setting);
        return sky;
    }

    private static ExtendedGroundMaterial Ground(string name, ExtendedGroundMaterial.GroundCategory category = ExtendedGroundMaterial.GroundCategory.Road)
    {
        return new ExtendedGroundMaterial
        {
            name = name,
            physicMaterial = StartGrounds.Material(name),
            groundCategory = category,
            weathers = new List<WeatherGroundMaterialData>
            {
                new WeatherGroundMaterialData { weather = WeatherGroundMaterialData.Weather.Dry, grip = 1f },
                new WeatherGroundMaterialData { weather = WeatherGroundMaterialData.Weather.Wet, grip = 0.6f, drag = 0.1f },
                new WeatherGroundMaterialData { weather = WeatherGroundMaterialData.Weather.Icy, grip = 0.2f }
            }
        };
    }

    private static GameObject Prefab(string name, params Type[] components)
    {
        var prefab = new GameObject(name);
        foreach (var component in components) prefab.AddComponent(component);
        EngineHost.MakeAsset(prefab);
        return prefab;
    }
}
