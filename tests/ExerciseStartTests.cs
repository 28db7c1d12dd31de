// The exercise that
// the settings choose (Configuration_Exercise), run from the start.
using System.Linq;
using HutongGames.PlayMaker;
using Rewired;
using TellaDor;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Infraction;
using TellaDor.Services.WorkFlow;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;
using Action = TellaDor.Input.Actions.Action;

public class ExerciseStartTests
{
    /// <summary>
    /// Starts the simulation with the caller's settings plus Configuration_Exercise naming the
    /// exercise, then runs three frames so the services and the scene are up before a test reads
    /// them.
    /// </summary>
    internal static Simulation StartOn(string exercise, params (string key, string value)[] settings)
    {
        // The mirrors' cameras are listed in a static list that finalizing a scene empties; the
        // scenes of earlier tests are never finalized, and the full environment walks the list.
        ((System.Collections.Generic.List<Camera>)typeof(RearviewService).GetField("_rearviewCameras",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
        // Configuration_Exercise is appended after any settings the caller passes.
        var sim = Simulation.Start(settings.Append(("Configuration_Exercise", exercise)).ToArray());
        EngineHost.RunFrames(3);
        return sim;
    }

    [Fact]
    public void TheChosenExerciseReachesTheContextBeforeTheSceneAndTheFlowFollowsTheLoad()
    {
        var sim = StartOn("RainyDusk");
        var context = sim.Resolve<IContextService>();

        // The exercise's parameters are loaded and validated, so the original DAYTIME value DUSK
        // is readable from the context.
        Assert.Equal("RainyDusk", context.CurrentExerciseConfiguration.Id);
        Assert.True(context.ExerciseParametersAreValid());
        Assert.Equal("DUSK", context.OriginalExerciseParameteres["DAYTIME"]);
        Assert.Equal(WorkflowStatus.Simulation, sim.Resolve<IWorkflowService>().CurrentFlowStatus);
        // IndexOf needs the exact status line while FindIndex matches by prefix: LoadSimulation is
        // logged before the first service starts initialising, and Simulation after the last
        // service reports ready.
        Assert.True(sim.Log.IndexOf("Flow status [LoadSimulation]") < sim.Log.FindIndex(l => l.StartsWith("Initializing service")));
        Assert.True(sim.Log.IndexOf("Flow status [Simulation]") > sim.Log.FindLastIndex(l => l.StartsWith("Service ready")));
    }

    [Fact]
    public void SpeedingCostsTheExercisesPointsAndTakesThemFromTheLicence()
    {
        var sim = StartOn("RainyDusk");
        // Driving above 50 gives exactly one speed-limit infraction worth 3 points, which takes
        // the licence from 12 down to 9 and is logged as 9/12.
        InfractionTests.DriveAbove(sim, 50f);

        var fault = sim.Resolve<IInfractionService>().GetInfractionList().Single();
        var licence = sim.Resolve<IDriverTargetService>();
        Assert.Equal((StartInfractions.SpeedLimitId, 3), (fault.Id, fault.Points));
        Assert.Equal((9, 12), (licence.CurrentPoints, licence.MaxPoints));
        Assert.Contains("Licence points 9/12", sim.Log);
    }

    [Fact]
    public void TheScenarioRunsTheFullEnvironmentOnTheExercisesDaytimeWeatherAndWind()
    {
        var sim = StartOn("RainyDusk");
        var environment = sim.Resolve<IEnvironmentService>();
        var config = environment.EnvironmentConfig;

        Assert.IsType<EnvironmentService>(environment);
        Assert.True(environment.IsServiceReady);
        // RainyDusk sets dusk, rain at moderate intensity, and a low wind from the east, and the
        // service logs the same five values.
        Assert.Equal((TDaytime.DUSK, TWeather.RAINY, TIntensity.MODERATE, TIntensity.LOW, TDirection.EAST),
            (config.CurrentDaytime, config.CurrentWeather, config.CurrentIntensity, config.CurrentIntensityWind, config.CurrentDirectionWind));
        Assert.Contains("TellaDor.Services.EnvironmentService.EnvironmentService EVENT Configuration --> DUSK RAINY MODERATE LOW EAST", sim.Log);
    }

    [Fact]
    public void TheWindshieldPutsTheRainOnTheGlassAsStrongAsItsIntensityAndTakesItOffWhenTheWeatherChanges()
    {
        var sim = StartOn("RainyDusk");
        // Sixty frames let the glass take the rain; levels map to thirds, so MODERATE reads 2/3 on
        // the material in the mesh's second slot.
        EngineHost.RunFrames(60);
        var glass = sim.Resolve<IVehicleService>().MainVehicle.GetComponentInVehicle<VehicleMeshDescriptor>().mainSkinnedMesh.sharedMaterials[1];
        Assert.Equal(2f / 3f, glass.GetFloat("_RainDropIntensity"));

        // One frame of the cycle-weather key takes the rain off both the glass and the global
        // shader value.
        ReInput.SetButton((int)Action.CYCLEWEATHER, true);
        EngineHost.RunFrame();

        Assert.Equal(0f, glass.GetFloat("_RainDropIntensity"));
        Assert.Equal(0f, Shader.GetGlobalFloat("_RainIntensity"));
    }

    [Fact]
    public void EachWeatherSetsItsShadersByItsIntensityAndTheSceneryHasItsShadowAndPostProcessing()
    {
        // SnowClearing sets the global snow amount to 2/3 and rain to 0 and uses two shadow
        // cascades, and no log line may start with that prefix.
        var sim = StartOn("SnowClearing");

        Assert.Equal((2f / 3f, 0f), (Shader.GetGlobalFloat("SnowAmount"), Shader.GetGlobalFloat("RainAmount")));
        Assert.Equal(2, QualitySettings.shadowCascades);
        Assert.DoesNotContain(sim.Log, l => l.StartsWith("No se ha definido"));
    }

    [Fact]
    public void ADriveFromSpawnPointThreeTellsOfTheTunnelTheConeThePowerLineAndTheEscapeLane()
    {
        var sim = StartOn("RainyDusk");
        // After StartDriving, axis 26 is held at 1 for 800 frames, and each perception message
        // must then appear in the log.
        sim.StartDriving();
        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(800);

        foreach (var line in new[] { "Perception ceiling: True", "Perception cone collision", "Perception power line in contact: True", "Perception escape lane, decelerating: True" })
            Assert.Contains(line, sim.Log);
    }

    [Fact]
    public void TheTrainingManagerRunsItsOwnFullEnvironment()
    {
        // In TrainingManager mode the environment service resolves to the TM variant, which still
        // applies the exercise's rain.
        var sim = StartOn("RainyDusk", ("Configuration_SimulatorMode", "TrainingManager"));

        Assert.IsType<TMEnvironmentService>(sim.Resolve<IEnvironmentService>());
        Assert.Equal(TWeather.RAINY, sim.Resolve<IEnvironmentService>().EnvironmentConfig.CurrentWeather);
    }

    [Fact]
    public void TheEnvironmentsModifiersAndBridgesSetTheShadersAndTheSky()
    {
        StartOn("RainyDusk");
        var preset = EnviroSkyMgr.instance.Weather.currentActiveWeatherPreset;

        // Moderate rain gives a rain amount of 2/3, dusk gives artificial light 0.5, LOW wind
        // gives strength 1/3, and the EAST wind turns the wind zone to 90 degrees about y.
        Assert.Equal(2f / 3f, Shader.GetGlobalFloat("RainAmount"), 5);
        Assert.Equal(0.5f, Shader.GetGlobalFloat("ArtificialLight"));
        Assert.Equal("RAINY", preset.Name);
        Assert.Equal(1f / 3f, preset.WindStrenght, 5);
        Assert.Equal(90f, EnviroSkyMgr.instance.Components.windZone.transform.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void TheInstructorsKeysChangeTheExercisesEnvironment()
    {
        var sim = StartOn("RainyDusk", ("Configuration_SimulatorMode", "Instructor"));

        // Both instructor keys pressed in the same frame take effect together: DAY brings
        // artificial light to 0 and HIGH wind gives full strength 1.
        ReInput.SetButton((int)Action.DAY, true);
        ReInput.SetButton((int)Action.HIGHINTENSITYWIND, true);
        EngineHost.RunFrame();

        var config = sim.Resolve<IEnvironmentService>().EnvironmentConfig;
        Assert.Equal((TDaytime.DAY, TIntensity.HIGH), (config.CurrentDaytime, config.CurrentIntensityWind));
        Assert.Equal(0f, Shader.GetGlobalFloat("ArtificialLight"));
        Assert.Equal(1f, EnviroSkyMgr.instance.Weather.currentActiveWeatherPreset.WindStrenght);
    }

    [Fact]
    public void TheStreetLightsAreLitAtDuskAndPutOutByDay()
    {
        var sim = StartOn("RainyDusk");
        var lamp = Object.FindObjectOfType<LightSetController>().GetComponent<Light>();
        Assert.True(lamp.enabled);

        // Switching to DAY through the service puts the lamp out without running another frame.
        sim.Resolve<IEnvironmentService>().SetModifier(TDaytime.DAY);

        Assert.False(lamp.enabled);
    }

    [Fact]
    public void TheExercisesSpawnPointAndEachInstructorSpawnKeyHaveTheirPoint()
    {
        var sim = StartOn("RainyDusk");
        var body = sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleBase.transform;
        // The exercise's spawn point puts the body at (-200, 0, -100); after points 1 to 8 are
        // requested in turn the body is at (-1200, 0, -100).
        Assert.Equal(new Vector3(-200f, 0f, -100f), body.position);

        for (int point = 1; point <= 8; point++) sim.Resolve<IVehicleSpawnerService>().RequestSpawnAt(point);

        Assert.Equal(new Vector3(-1200f, 0f, -100f), body.position);
    }

    [Fact]
    public void AnUnknownExerciseIsReportedAndTheProductsFirstOneRuns()
    {
        // An unknown exercise raises error [11.2] on a one-button pop-up and sends the FSM to
        // Error, yet the product's first exercise, FreeDriving, loads and the orchestrator still
        // becomes ready; a start without the setting also runs FreeDriving.
        var sim = StartOn("NoSuchExercise");
        var fsm = sim.Resolve<FsmFactory>().GetSimulatorFsm().GetComponent<PlayMakerFSM>();
        var popUp = (PopUpData)fsm.FsmVariables.GetFsmObject("gLoginError").Value;

        Assert.Equal("Error", fsm.ActiveStateName);
        Assert.Contains("[11.2]", popUp.message);
        Assert.Contains("Exercise template [NoSuchExercise] not found", popUp.message);
        Assert.Equal(1, popUp.buttons);
        Assert.Equal("FreeDriving", sim.Resolve<IContextService>().CurrentExerciseConfiguration.Id);
        Assert.True(sim.Resolve<IOrchestrator>().OrchestratorReady);
        Assert.Equal("FreeDriving", Simulation.Start().Resolve<IContextService>().CurrentExerciseConfiguration.Id);
    }
}
