// Environment rules the service rests on: the intensities each weather allows and the stepping between them.
using TellaDor.Services.EnvironmentService;
using Xunit;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

public class EnvironmentRuleTests
{
    /// <summary>
    /// CheckIntensity keeps an intensity the weather allows and replaces one it does not: rain
    /// keeps MODERATE, sun turns HIGH into NONE, and snow lifts NONE to LOW.
    /// </summary>
    [Fact]
    public void IntensityFollowsTheWeather()
    {
        Assert.Equal(TIntensity.MODERATE, EnvironmentIntensity.CheckIntensity(TWeather.RAINY, TIntensity.MODERATE));
        Assert.Equal(TIntensity.NONE, EnvironmentIntensity.CheckIntensity(TWeather.SUNNY, TIntensity.HIGH));
        Assert.Equal(TIntensity.LOW, EnvironmentIntensity.CheckIntensity(TWeather.SNOW, TIntensity.NONE));

        // Assigning the configuration's fields directly stores the values as given, so HIGH stays
        // for hail.
        var configuration = new EnvironmentConfigurationParams { CurrentWeather = TWeather.HAIL, CurrentIntensity = TIntensity.HIGH };
        Assert.Equal(TIntensity.HIGH, configuration.CurrentIntensity);

        var intensity = new EnvironmentIntensity();
        // SetIntensity returns false when the requested level does not suit the weather and hands
        // back the corrected level through the out parameter, here NONE for cloudy.
        Assert.False(intensity.SetIntensity(TWeather.CLOUDY, TIntensity.LOW, out var fixedIntensity));
        Assert.Equal(TIntensity.NONE, fixedIntensity);
    }

    /// <summary>
    /// Stepping for rain: LOW goes up to MODERATE and returns true; HIGH cannot go higher, so false
    /// comes back with HIGH unchanged; LOW cannot go down and returns false.
    /// </summary>
    [Fact]
    public void IntensityStepsStopAtTheEnds()
    {
        var intensity = new EnvironmentIntensity();
        Assert.True(intensity.UpIntensity(TWeather.RAINY, TIntensity.LOW, out var up));
        Assert.Equal(TIntensity.MODERATE, up);
        Assert.False(intensity.UpIntensity(TWeather.RAINY, TIntensity.HIGH, out var top));
        Assert.Equal(TIntensity.HIGH, top);
        Assert.False(intensity.DownIntensity(TWeather.RAINY, TIntensity.LOW, out _));
    }

    /// <summary>
    /// Trace: with the environment's SnowAmount at 0.25 the bark material gets 0.5, twice the
    /// global value; once a GlobalSnow property set to false is added, the material's own 0.4, held
    /// when CreateDefaultSettings ran, is doubled to 0.8.
    /// </summary>
    [Fact]
    public void SnowShaderTakesTheGlobalSnowOrItsOwnSliderDoubled()
    {
        var bark = new UnityEngine.Material(UnityEngine.Shader.Find("NatureManufacture Shaders/Trees/Tree Bark Metalic Snow"));
        bark.SetFloat("_Snow_Amount", 0.4f);
        var snow = new AwesomeTechnologies.Shaders.NMSnowController();
        // MatchShader accepts the snow variant of the bark and leaves shader family and rejects
        // the plain bark name.
        Assert.True(snow.MatchShader("NatureManufacture Shaders/Trees/Tree Leaves Specular Snow"));
        Assert.False(snow.MatchShader("NatureManufacture Shaders/Trees/Tree Bark"));
        snow.CreateDefaultSettings(new[] { bark });

        snow.UpdateMaterial(bark, new AwesomeTechnologies.Common.EnvironmentSettings { SnowAmount = 0.25f });
        Assert.Equal(0.5f, bark.GetFloat("_Snow_Amount"));
        snow.Settings.AddBooleanProperty("GlobalSnow", "Use Global Snow Value", "", false);
        snow.UpdateMaterial(bark, new AwesomeTechnologies.Common.EnvironmentSettings { SnowAmount = 0.25f });
        Assert.Equal(0.8f, bark.GetFloat("_Snow_Amount"), 5);
    }
}
