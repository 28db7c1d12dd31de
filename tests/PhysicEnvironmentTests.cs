// The environment installer's full environment and the physic environment of the ground.
using System.Collections.Generic;
using System.Reflection;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using Rewired;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Xunit;
using Zenject;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;
using Action = TellaDor.Input.Actions.Action;

public class PhysicEnvironmentTests
{
    /// <summary>
    /// Starts on a scenario whose DebugEnvironment value "0" selects the full environment, as the
    /// exercise chosen before the scene names it and sets it.
    /// </summary>
    public static Simulation StartOnFullEnvironment(params (string key, string value)[] settings)
    {
        // The hook runs while the container is being bound, before the scene starts, so the
        // scenario and exercise are in place when the environment installer reads them.
        SceneContext.ExtraBindingsInstallMethod = container =>
        {
            var scenario = new ParamDefinition { Id = "SCENARIO" };
            // The Port value carries DebugEnvironment "0", which selects the full environment.
            scenario.Values.Add(new ExerciseParamValue { Value = "Port", DebugEnvironment = "0", HasLoadableDumpers = "0" });
            // Inserting at index 0 puts the SCENARIO definition ahead of the database's existing
            // parameters.
            container.Resolve<IConfiguration>().OriginalSimParametersDB.Params.Insert(0, scenario);
            var context = container.Resolve<IContextService>();
            context.ValidateParameters(new Dictionary<string, string> { ["SCENARIO"] = "Port" });
            context.CurrentExerciseConfiguration = new ExerciseConfiguration(null) { Id = "EX_01" };
        };
        // Extra settings go straight through to the simulation, as in the instructor-mode test.
        return Simulation.Start(settings);
    }

    private static GroundMaterial Asphalt(string name = "Asphalt")
    {
        var grounds = Object.FindObjectOfType<ExtendedGroundMaterialManager>();
        // Looks up the current ground material on every call, so each assertion sees the latest
        // grip and drag.
        return grounds.GetGroundMaterial(grounds.GetExtendedGroundMaterial(name).physicMaterial);
    }

    [Fact]
    public void TheInstructorsKeysReachTheEnvironmentAndTheWind()
    {
        var sim = StartOnFullEnvironment(("Configuration_SimulatorMode", "Instructor"));
        var environment = sim.Resolve<IEnvironmentService>();
        Assert.True(environment.IsServiceReady);
        Assert.Equal(TWeather.SUNNY, environment.EnvironmentConfig.CurrentWeather);
        var wind = Object.FindObjectOfType<DragForceManager>();
        Assert.Equal(Vector3.zero, wind.mainVelocity);

        // All three instructor actions are pressed in the same frame, so a single frame applies
        // weather and wind together.
        ReInput.SetButton((int)Action.CYCLEWEATHER, true);
        ReInput.SetButton((int)Action.MODERATEINTENSITYWIND, true);
        ReInput.SetButton((int)Action.RIGHTWINDDIRECTION, true);
        EngineHost.RunFrame();

        Assert.Equal(TWeather.CLOUDY, environment.EnvironmentConfig.CurrentWeather);
        Assert.Contains("TellaDor.Services.EnvironmentService.EnvironmentService EVENT Weather --> CLOUDY", sim.Log);
        // A moderate wind to the right sets a main velocity of 30 along +x, which the menu names
        // EAST.
        Assert.Equal(new Vector3(30, 0, 0), wind.mainVelocity);
        Assert.Equal("EAST", sim.Resolve<IPhysicEnvironmentService>().GetMenuKeyWindDirection(PhysicEnvironmentService.WindDirection.RIGHT));
    }

    [Fact]
    public void TheWeatherSetsTheGroundsGripUnlessTheVehicleIsUnderACeiling()
    {
        var sim = StartOnFullEnvironment();
        var environment = sim.Resolve<IEnvironmentService>();
        var road = GameObject.Find("Road").GetComponent<Collider>();
        Assert.Same(Object.FindObjectOfType<ExtendedGroundMaterialManager>().GetExtendedGroundMaterial("Asphalt").physicMaterial, road.sharedMaterial);
        // Dry asphalt starts at a grip of 1.
        Assert.Equal(1f, Asphalt().grip);

        environment.SetModifier(TWeather.RAINY);
        environment.SetIntensity(TIntensity.HIGH);
        // Rain at high intensity lowers asphalt to a grip of 0.6 and a drag of 0.1.
        Assert.Equal(0.6f, Asphalt().grip, 5);
        Assert.Equal(0.1f, Asphalt().drag, 5);

        var roof = PerceptionTests.Tunnel(sim);
        // Under the tunnel roof the weather no longer applies, so grip goes back to 1 until the
        // car leaves.
        EngineHost.RunFrames(320);
        Assert.Equal(1f, Asphalt().grip, 5);
        Object.Destroy(roof);
        EngineHost.RunFrames(320);
        Assert.Equal(0.6f, Asphalt().grip, 5);

        environment.SetModifier(TModifier.DEGRADEDASPHALT, true);
        // The degraded-asphalt modifier swaps the road collider's material, not only its grip.
        Assert.Equal("DegradedAsphalt", road.sharedMaterial.name);

        // A change made under the ceiling takes effect once the vehicle leaves it.
        roof = PerceptionTests.Tunnel(sim);
        EngineHost.RunFrames(320);
        environment.SetModifier(TModifier.DEGRADEDASPHALT, false);
        Object.Destroy(roof);
        EngineHost.RunFrames(320);
        // The swap back to Asphalt waits until the roof is gone and the car is under open sky
        // again.
        Assert.Equal("Asphalt", road.sharedMaterial.name);
    }

    [Fact]
    public void TyrePressureOffsetsTheGripOfItsGroundsAfterRevertingThePreviousOne()
    {
        var physic = Simulation.Start().Resolve<IPhysicEnvironmentService>();
        Assert.Equal(1f, Asphalt().grip, 5);

        // A tyre pressure key offsets the grip of its grounds, here raising asphalt from 1 to 1.6.
        physic.UpdatePhysicMaterialWithPressureTire("Critic");
        Assert.Equal(1.6f, Asphalt().grip, 5);
        // The new key first reverts the previous +0.6 offset, and the Sand key leaves asphalt at
        // 1.
        physic.UpdatePhysicMaterialWithPressureTire("Sand");
        Assert.Equal(1f, Asphalt().grip, 5);
        // An unknown pressure key throws instead of being ignored.
        Assert.Throws<KeyNotFoundException>(() => physic.UpdatePhysicMaterialWithPressureTire("Flat"));
    }

    [Fact]
    public void AnUnknownWindOfTheVehicleConfigurationStopsTheLoad()
    {
        // A wind direction missing from the lookup throws while the service loads, so the
        // exception is logged and the service never reports ready.
        var sim = Simulation.Start(("WIND_DIRECTION", "UP"));
        Assert.Contains(sim.Log, line => line.StartsWith("KeyNotFoundException"));
        Assert.DoesNotContain("Service ready [TellaDor.Services.PhysicEnvironmentService]", sim.Log);
        Assert.False(sim.Resolve<IPhysicEnvironmentService>().IsServiceReady);
    }
}
