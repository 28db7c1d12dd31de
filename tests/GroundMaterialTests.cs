// The ground material's weather grip and drag.
using System.Collections.Generic;
using VehicleDynamics;
using VehicleDynamics.RoadElements.Weather;
using VehiclePhysics;
using Xunit;
using Weather = VehicleDynamics.RoadElements.Weather.WeatherGroundMaterialData.Weather;

public class GroundMaterialTests
{
    [Fact]
    public void WeatherGripAndDragBlendWithTheDryEntryByIntensity()
    {
        var asphalt = new GroundMaterial { grip = 1.1f, drag = 0.2f };
        var extended = new ExtendedGroundMaterial
        {
            weathers = new List<WeatherGroundMaterialData>
            {
                new WeatherGroundMaterialData { weather = Weather.Dry, grip = 1f, drag = 0f },
                new WeatherGroundMaterialData { weather = Weather.Wet, grip = 0.6f, drag = 0.4f }
            }
        };
        // Setup takes the asphalt material whose grip and drag the weather entries will overwrite.
        Assert.True(extended.IsValid());
        extended.Setup(asphalt);

        // Trace: at intensity 0.25 grip is 1 * 0.75 + 0.6 * 0.25 = 0.9 and drag is 0 * 0.75 + 0.4
        // * 0.25 = 0.1; the blend replaces the material's values instead of scaling 1.1 and 0.2.
        extended.SetWeather(Weather.Wet, 0.25f);
        Assert.Equal(0.9f, asphalt.grip, 5);
        Assert.Equal(0.1f, asphalt.drag, 5);

        // Icy has no entry, so the material gets back the 1.1 and 0.2 it had when Setup ran.
        extended.SetWeather(Weather.Icy, 1f);
        Assert.Equal(1.1f, asphalt.grip, 5);
        Assert.Equal(0.2f, asphalt.drag, 5);

        // A second Wet entry makes the list invalid.
        extended.weathers.Add(new WeatherGroundMaterialData { weather = Weather.Wet });
        Assert.False(extended.IsValid());
        Assert.Equal(VehicleBase.WheelPos.Right, WheelPosition.Right.Translate2VehicleBaseWheelPos());
    }
}
