// Country localisation data and terrain textures.
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using TellaDor.Services.scene.Terrain;
using UnityEngine;
using Xunit;

public class CountryLocalisationTests
{
    [Fact]
    public void TheCountrysTerrainTexturesAndDrivingSideComeFromItsLocalisationData()
    {
        var sim = Simulation.Start(("Configuration_Country", "NZ"));
        var data = ScriptableObject.CreateInstance<LocalizationDataSetting>();
        // A new data setting already holds nine country entries, so GetDataModifier can return the
        // NZ entry for the test to fill.
        Assert.Equal(9, data.Setting.Count);
        var albedo = new Texture2DArray();
        var terrainSetting = ScriptableObject.CreateInstance<TerrainLocalizationSetting>();
        terrainSetting.Setting.Add(SceneryParams.TScenery.DEFAULT, new TerrainLocalizationModifier { Texture2DArrayAlbedo = albedo });
        var leftHand = ScriptableObject.CreateInstance<CirculationDirectionSetting>();
        leftHand.CirculationDirectionType = EnvironmentParams.TCirculationDirection.LEFT;
        var newZealand = data.GetDataModifier(LocalizationParams.TLocalization.NZ);
        newZealand.TerrainSetting = terrainSetting;
        newZealand.SpawnPointSetting = leftHand;
        // The data is registered before the TerrainManager is built, and the assertions expect its
        // constructor to apply the textures.
        Resources.Register("Settings/LocalizationData", data);
        // The object carries the Terrain tag and a material template, and that material's texture
        // slots are checked after construction.
        var terrain = new GameObject("Terrain") { tag = "Terrain" };
        var material = new Material(Shader.Find("Terrain"));
        terrain.AddComponent<Terrain>().materialTemplate = material;
        var localization = sim.Resolve<ILocalizationService>();

        new TerrainManager(localization, "DEFAULT");

        Assert.Same(albedo, material.GetTexture("_Texture_Array_Albedo"));
        // The modifier gives only an albedo array, so the normal slot stays empty.
        Assert.Null(material.GetTexture("_Texture_Array_Normal"));
        // Left-hand circulation comes from the NZ modifier's spawn point setting because the run
        // started with country NZ. Traffic speeds were never set, so they come back null.
        Assert.Equal(EnvironmentParams.TCirculationDirection.LEFT, localization.GetSetting<CirculationDirectionSetting>().CirculationDirectionType);
        Assert.Null(localization.GetSetting<TrafficSpeedsSetting>());
    }
}
