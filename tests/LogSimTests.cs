// The AGX (LogSim) user vehicle built by the product's factory from the start's pieces, its
// simple powertrain and the forklift operator's safety devices, and the AGX fork lifter.
using System;
using System.Collections.Generic;
using System.Linq;
using AGXUnity;
using TellaDor.Services;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Components;
using VehicleDynamics.Input;
using VehicleFactory;
using Xunit;
using Zenject;

public class LogSimTests
{
    /// <summary>
    /// Comma-separated type names given to the orchestrator as its plugin list.
    /// </summary>
    private const string Plugins = "TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin.IAlgorixEnablerPlugin,TellaDor.Services.Orchestrator.Plugins.IServicesLoaderPlugin";

    /// <summary>The LogSim product with the forklift as the exercise vehicle, assembled by the product's factory.</summary>
    internal static (Simulation sim, AlgoryxUserVehicle vehicle) StartForklift()
    {
        var sim = Simulation.Start(("Product_Root", "LOGSIM"), ("Orchestrator_Plugins", Plugins), ("VEHICLE_TYPE", "Forklift"));
        // Three frames are run before the vehicle is read. IsType fails the test if the main
        // vehicle is not a UserVehicleForklift.
        EngineHost.RunFrames(3);
        return (sim, Assert.IsType<UserVehicleForklift>(sim.Resolve<IVehicleService>().MainVehicle));
    }

    [Fact]
    public void TheAGXDebugWindowOpensOnItsButtonWithThePowertrainsValuesAndSetsTheBrakeAxisTorqueOfAValidIndex()
    {
        var (_, vehicle) = StartForklift();
        var powerTrain = ((ConfigurableVehicle)vehicle.Dynamics).GetVehicleComponent<PowerTrainAGX>();
        // Button 457 opens the window. GUIHost.LastPass holds the text of the last GUI pass, where
        // the max speed is shown with no decimals.
        Rewired.ReInput.SetButton(457, true);
        EngineHost.RunFrames(2);
        Assert.Contains("== AGX Debug Window ==", GUIHost.LastPass);
        Assert.Contains($"  Max Vehicle Speed {powerTrain.MaxSpeed:0}", GUIHost.LastPass);

        // The first write uses the default index and sets 8000. The second picks index 1 and types
        // 3000.
        GUIHost.Set("Max Brake Torque", "8000");
        GUIHost.Click("Set Max Brake Torque");
        GUIHost.Set("Brake Axis Index", "1");
        GUIHost.Set("Max Brake Torque", "3000");
        GUIHost.Click("Set Max Brake Torque");
        EngineHost.RunFrames(6);
        // brakesList holds a single brake that keeps 8000, so the write to index 1 never reaches
        // it, yet the window still shows the typed 3000.
        Assert.Equal(8000, Assert.Single(powerTrain.GetComponent<BrakeSystemAGX>().brakesList).MaxBrakeTorqueConfig);
        Assert.Contains("  Max Brake Torque 3000", GUIHost.LastPass);
    }

    [Fact]
    public void TheForkliftsBasicParametersPanelShowsSpeedHeightTimeAndBatteryOnceTheEngineRuns()
    {
        var (sim, _) = StartForklift();
        var panel = UnityEngine.Object.FindObjectOfType<TellaDor.HUD.HDES_LP_BasicParameters>();
        Assert.NotNull(panel.GetComponent<TellaDor.HUD.HCOM_LP_BasicParameters>());
        // Before the engine runs, the first battery bar is off.
        Assert.False(panel.BatteryStatus.BarComponents[0].enabled);

        // Button 30 is held for 60 frames, after which the data bus must report EngineRunning as
        // true. The battery then shows three of four bars lit. Speed, height and time digits are
        // shown, but the kilometre unit is not.
        Rewired.ReInput.SetButton(30, true);
        EngineHost.RunFrames(60);
        Assert.True(sim.Resolve<IDataBusService>().TryRead(DataBusKey.EngineRunning, out DataBusObject running) && (bool)running.Value);
        Assert.Equal(new[] { true, true, true, false }, panel.BatteryStatus.BarComponents.Select(lamp => lamp.enabled));
        Assert.True(panel.Speed.NumbersUnit[0].enabled && panel.Height.NumbersUnit[0].enabled && panel.TimeTravel.MinuteSecondPoints.enabled);
        Assert.False(panel.Speed.KilometerUnit.enabled);
    }

    [Fact]
    public void TheLogSimFactoryAssemblesTheAGXVehicleFromItsPieces()
    {
        var (_, vehicle) = StartForklift();

        // The factory nests the chassis under the vehicle, the 3D model under the AGX body's
        // transform, and the camera pivot under the model.
        Assert.Equal(StartVehicle.ForkliftId, vehicle.Id);
        var chassis = Assert.IsType<ConfigurableVehicle>(vehicle.Dynamics);
        Assert.Same(vehicle.transform, chassis.transform.parent);
        var body = Assert.IsType<AlgoryxVehicleRigidbody>(chassis.VehicleRigidbody);
        Assert.Same(body.Transform, vehicle.Model3D.transform.parent);
        Assert.Same(vehicle.Model3D.transform, vehicle.GetComponentInVehicle<CameraPivotDescritor>().transform.parent);
        // The same PowerTrainAGX instance must serve both as the vehicle component and as the
        // IEngineExtended interior component.
        Assert.Same(chassis.GetVehicleComponent<PowerTrainAGX>(), chassis.GetInteriorComponent<IEngineExtended>());
    }

    [Fact]
    public void TheAGXPowertrainDrivesTheWheelsAndTheEmergencyStopCutsIt()
    {
        var (_, vehicle) = StartForklift();
        var chassis = (ConfigurableVehicle)vehicle.Dynamics;
        var powerTrain = chassis.GetVehicleComponent<PowerTrainAGX>();
        // Each traction axis has a TargetSpeedController, and all must be enabled from the start.
        var wheels = powerTrain.TractionAxis.Select(axis => axis.GetComponent<TargetSpeedController>()).ToArray();
        Assert.All(wheels, wheel => Assert.True(wheel.Enable));

        // With buttons 30 and 440 held and axis 26 at 1, after two frames the clutch is fully
        // engaged. The wheels target 6 / 3.6 = 1.667, then / 0.35 ≈ 4.762. The engine temperature
        // reads 90.
        Rewired.ReInput.SetButton(30, true);
        Rewired.ReInput.SetButton(440, true);
        Rewired.ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(2);
        Assert.True(powerTrain.IsWorking());
        Assert.Equal(1f, chassis.GetVehicleComponent<IClutch>().NormalizedClutch);
        Assert.All(wheels, wheel => Assert.Equal(6f / 3.6f / 0.35f, wheel.Speed, 3));
        Assert.Equal(90f, powerTrain.engineTemperature);

        // Rabbit mode with false still raises the wheels' target to 19 / 3.6 / 0.35 ≈ 15.079. With
        // true, SetMode changes CurrentMode at once.
        powerTrain.SetMode(RabbitTurtleControl.Mode.Rabbit, false);
        EngineHost.RunFrames(1);
        Assert.All(wheels, wheel => Assert.Equal(19f / 3.6f / 0.35f, wheel.Speed, 3));
        powerTrain.SetMode(RabbitTurtleControl.Mode.Turtle, true);
        EngineHost.RunFrames(1);
        Assert.Equal(RabbitTurtleControl.Mode.Turtle, powerTrain.CurrentMode);
        powerTrain.SetMode(RabbitTurtleControl.Mode.Rabbit, true);
        Assert.Equal(RabbitTurtleControl.Mode.Rabbit, powerTrain.CurrentMode);

        // Button 450 opens the clutch to 0 while the powertrain stays enabled and working.
        Rewired.ReInput.SetButton(450, true);
        EngineHost.RunFrames(2);
        Assert.Equal(0f, chassis.GetVehicleComponent<IClutch>().NormalizedClutch);
        Assert.True(powerTrain.PowerTrainEnabled);
        Assert.True(powerTrain.IsWorking());
        Rewired.ReInput.SetButton(450, false);

        // Button 452 disables the powertrain. The clutch and wheel targets drop to 0, and the
        // engine temperature reads 15.
        Rewired.ReInput.SetButton(452, true);
        EngineHost.RunFrames(2);
        Assert.False(powerTrain.PowerTrainEnabled);
        Assert.False(powerTrain.IsWorking());
        Assert.Equal(0f, chassis.GetVehicleComponent<IClutch>().NormalizedClutch);
        Assert.All(wheels, wheel => Assert.Equal(0f, wheel.Speed));
        Assert.Equal(15f, powerTrain.engineTemperature);
    }

    [Fact]
    public void TheForkLiftsOnlyWithTheEngineRunningAndIsLockedOtherwise()
    {
        var (_, vehicle) = StartForklift();
        var chassis = (ConfigurableVehicle)vehicle.Dynamics;
        var lift = (FFLiftAGX)chassis.GetVehicleComponent<ILifter>();
        var liftMotor = lift.cons_lift.GetComponent<TargetSpeedController>();
        var liftLock = lift.cons_lift.GetComponent<LockController>();
        // Sixty frames are run first. Then axis 305 at 1 with the engine off must leave the lift
        // locked and its motor at 0.
        EngineHost.RunFrames(60);

        Rewired.ReInput.SetAxis(305, 1f);
        EngineHost.RunFrames(2);
        Assert.True(liftLock.Enable);
        Assert.Equal(0f, liftMotor.Speed);

        // Once button 30 is held, the lock is released and the motor is enabled at 0.32 in the
        // same two frames.
        Rewired.ReInput.SetButton(30, true);
        EngineHost.RunFrames(2);
        Assert.False(liftLock.Enable);
        Assert.True(liftMotor.Enable);
        Assert.Equal(0.32f, liftMotor.Speed, 3);
        Assert.True(lift.IsLiftActive);
    }
}

public class LogSimProductTests
{
    private const string Plugins = "TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin.IAlgorixEnablerPlugin,TellaDor.Services.Orchestrator.Plugins.IServicesLoaderPlugin";

    /// <summary>
    /// The three LogSim settings come first, and any extra ones are appended after them.
    /// </summary>
    private static Simulation StartLogSim(params (string, string)[] settings) =>
        Simulation.Start(new[] { ("Product_Root", "LOGSIM"), ("Orchestrator_Plugins", Plugins), ("VEHICLE_TYPE", "Forklift") }.Concat(settings).ToArray());

    /// <summary>
    /// Creates a named object at the given position carrying one MultiTag tag.
    /// </summary>
    private static GameObject Tagged(string name, Tags tag, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<MultiTag>().Tags.Add(tag);
        return go;
    }

    [Fact]
    public void TheLogSimProductBindsTheTriggerCheckOnlyForExercises()
    {
        var sim = StartLogSim();
        Assert.True(sim.Resolve<IOrchestrator>().OrchestratorReady);
        Assert.True(sim.Resolve<TellaDor.Services.Algoryx.IAlgoryxNetworkPhysicsManager>().SimulatesPhysics);
        // Before ExerciseType is set there is no IIsInsideTrigger binding. Installing the product
        // installer into a sub-container after setting it adds the binding.
        Assert.False(sim.Container.HasBinding<IIsInsideTrigger>());

        sim.Resolve<IContextService>().SetVariableValue("ExerciseType", true);
        var exercise = sim.Container.CreateSubContainer();
        MonoInstaller<ProductInstaller>.InstallFromResource("Installers/LOGSIM/ProductInstallerPrefab", exercise);
        var trigger = new GameObject("Gate").AddComponent<BoxCollider>();
        // The 4 m box spans ±2 around the origin. The untagged object at the origin must count as
        // inside, and the Load_AGX object at x = 10 must not.
        trigger.size = new Vector3(4f, 4f, 4f);
        Assert.True(exercise.Resolve<IIsInsideTrigger>().IsInside(new GameObject("Truck"), trigger));
        Assert.False(exercise.Resolve<IIsInsideTrigger>().IsInside(Tagged("Far", Tags.Load_AGX, new Vector3(10f, 0f, 0f)), trigger));
    }

    [Fact]
    public void OnTheInstructorStationTheAGXBodiesFollowAndAreKinematic()
    {
        var body = (RigidBody)null;
        // The callback passed to Start creates the pallet's RigidBody during the start. In
        // Instructor mode the manager does not simulate physics, and the body must end up
        // kinematic.
        var sim = Simulation.Start(() => body = new GameObject("Pallet").AddComponent<RigidBody>(),
            ("Product_Root", "LOGSIM"), ("Orchestrator_Plugins", Plugins), ("VEHICLE_TYPE", "Forklift"), ("Configuration_SimulatorMode", "Instructor"));
        Assert.False(sim.Resolve<TellaDor.Services.Algoryx.IAlgoryxNetworkPhysicsManager>().SimulatesPhysics);
        Assert.Equal(agx.RigidBody.MotionControl.KINEMATICS, body.MotionControl);
    }

    [Fact]
    public void DynamicLoadsJoinTheSceneAndTheirTranslationIsReported()
    {
        var sim = StartLogSim();
        var manager = sim.Resolve<Tellador.DynamicObject.Services.IAGXDynamicObjectsManager>();
        var scene = sim.Resolve<Tellador.DynamicObject.Services.ISceneObjectsService>();
        var between = sim.Resolve<Tellador.DynamicObject.Services.ICargoIsTranslatedBetweenZonesModule>();
        var distance = sim.Resolve<Tellador.DynamicObject.Services.ICargoIsTranslatedCheckingDistance>();
        var zones = new List<(GameObject, GameObject, GameObject)>();
        var moved = new List<GameObject>();
        between.OnCargoTranslated += (cargo, from, to) => zones.Add((cargo, from, to));
        distance.OnCargoTranslated += cargo => moved.Add(cargo);
        // Each zone is a LoadingArea with a 4 m box, registered in the scene objects service.
        GameObject Zone(string name, Vector3 position)
        {
            var zone = Tagged(name, Tags.LoadingArea, position);
            zone.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
            scene.Register(zone);
            return zone;
        }
        var dock = Zone("Dock", Vector3.zero);
        var rack = Zone("Rack", new Vector3(20f, 0f, 0f));
        var load = Tagged("Load", Tags.Load_AGX, Vector3.zero);
        load.AddComponent<RigidBody>();

        // Only tagged objects are accepted. The accepted load is registered in the scene under
        // Load_AGX.
        Assert.False(manager.AddDynamicObject(new GameObject("Untagged")));
        Assert.True(manager.AddDynamicObject(load));
        Assert.Equal(new[] { load }, scene.GetObjects(Tags.Load_AGX));
        EngineHost.RunFrames(2);

        // A 0.5 m move reports nothing. At x = 10 the distance check reports once, but that point
        // lies outside both zones (±2 around 0 and 20), so no zone move is reported.
        load.transform.position = new Vector3(0.5f, 0f, 0f);
        EngineHost.RunFrames(2);
        Assert.Empty(moved);
        load.transform.position = new Vector3(10f, 0f, 0f);
        EngineHost.RunFrames(2);
        Assert.Equal(new[] { load }, moved);
        Assert.Empty(zones);
        // At x = 20 the load is inside the rack, so a move from the dock to the rack is reported,
        // while the distance report stays at one.
        load.transform.position = new Vector3(20f, 0f, 0f);
        EngineHost.RunFrames(2);
        Assert.Equal(new[] { (load, dock, rack) }, zones);
        Assert.Single(moved);

        // Removing the load also drops it from the scene's Load_AGX objects.
        manager.RemoveDynamicObject(load);
        Assert.Empty(scene.GetObjects(Tags.Load_AGX));
    }
}
