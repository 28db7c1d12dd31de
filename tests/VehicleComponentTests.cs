// The user vehicle's components: gearbox control, ignition, fuel.
using Rewired;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Xunit;

public class VehicleComponentTests
{
    private static (Simulation sim, Vehicle vehicle, VPVehicleController controller) Spawn()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(2);
        var vehicle = (Vehicle)sim.Resolve<IVehicleService>().MainVehicle.Dynamics;
        return (sim, vehicle, (VPVehicleController)vehicle.VehicleBase);
    }

    [Fact]
    public void ASequentialShiftInDrivesInManualForItsTimeAndThenReturnsToDrive()
    {
        var (sim, vehicle, controller) = Spawn();
        controller.gearbox.type = Gearbox.Type.Automatic;
        var gearbox = new GearboxController();
        gearbox.ResolveDependencies(sim.Resolve<ICoroutineService>());
        gearbox.SetVehiclePhysics(controller);

        gearbox.SetAutomaticMode((int)GearboxAutomaticGear.D);
        EngineHost.RunFrames(2);
        Assert.Equal((GearboxAutomaticGear.D, 1), (gearbox.GetAutomaticMode(), gearbox.Gear()));

        gearbox.ShiftSecuencialGear(1);
        EngineHost.RunFrames(2);
        Assert.True(gearbox.IsTemporalMode);
        Assert.Equal((GearboxAutomaticGear.M, 2), (gearbox.GetAutomaticMode(), gearbox.Gear()));

        EngineHost.RunFrames(260);
        Assert.False(gearbox.IsTemporalMode);
        Assert.Equal((GearboxAutomaticGear.D, 1), (gearbox.GetAutomaticMode(), gearbox.Gear()));
    }

    [Fact]
    public void TheKeyStartsTheEngineOnlyWithTheSelectorInPark()
    {
        var (sim, vehicle, controller) = Spawn();
        var ignition = vehicle.GetInteriorComponent<IIgnitionController>();
        var selector = vehicle.GetInteriorComponent<IGearboxExtended>();
        Assert.Equal(GearboxAutomaticGear.P, selector.GetAutomaticMode());

        ReInput.SetButton(30, true);
        EngineHost.RunFrames(2);
        Assert.Equal(IgnitionState.Drive, ignition.Status);
        ReInput.SetButton(31, true);
        EngineHost.RunFrames(2);
        Assert.Equal(IgnitionState.Ignite, ignition.Status);
        Assert.Equal((int)IgnitionState.Ignite, controller.data.Get(Channel.Simulation, VehiclePhysics.Simulation.IGNITION));

        ReInput.SetButton(31, false);
        selector.SetAutomaticMode(GearboxAutomaticGear.D);
        EngineHost.RunFrames(2);
        ReInput.SetButton(31, true);
        EngineHost.RunFrames(2);
        Assert.Equal(IgnitionState.Drive, ignition.Status);
        Assert.Equal((int)IgnitionState.Drive, controller.data.Get(Channel.Simulation, VehiclePhysics.Simulation.IGNITION));
    }

    [Fact]
    public void DrivingBurnsFuelAndAnEmptyTankStopsTheEngine()
    {
        var (sim, vehicle, controller) = Spawn();
        var tank = vehicle.GetInteriorComponent<IFuelTank>();
        int reserves = 0;
        tank.OnReserve += () => reserves++;

        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(100);
        Assert.True(tank.Quantity < 60f);
        Assert.True(tank.FuelRate > 0f);
        Assert.True(tank.Consumption > 0f);
        Assert.True(tank.AccumulateEmissionsCo2InKg > 0f);
        Assert.True(tank.Range > 0f);

        tank.SetFillRate(0.05f);
        EngineHost.RunFrames(10);
        Assert.Equal(1, reserves);
        Assert.True(sim.Resolve<IDataBusService>().Read<bool>(DataBusKey.EngineRunning));

        tank.SetEmpty();
        EngineHost.RunFrames(3);
        Assert.False(sim.Resolve<IDataBusService>().Read<bool>(DataBusKey.EngineRunning));
        Assert.True(tank.IsEmpty());
    }
}

public class MotorbikeTests
{
    /// <summary>
    /// A motorbike's physics piece with its parts, set up as the vehicle service sets up a spawned
    /// vehicle.
    /// </summary>
    private static (Vehicle vehicle, VPTwoWheelController controller) Motorbike()
    {
        var physics = new GameObject("Motorbike");
        physics.AddComponent<Rigidbody>();
        var controller = physics.AddComponent<VPTwoWheelController>();
        var vehicle = physics.AddComponent<Vehicle>();
        vehicle.interiorObjects.Add(new Kickstand());
        physics.AddComponent<ManeuverController>();
        var lean = physics.AddComponent<MotorcycleLeanWorkarround>();
        lean.handlebarCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
        lean.inclinationCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
        lean.frontWheel = new MotorcycleLeanWorkarround.WheelTurn();
        lean.rearWheel = new MotorcycleLeanWorkarround.WheelTurn();
        EngineHost.RunFrame();
        vehicle.Init(controller);
        return (vehicle, controller);
    }

    [Fact]
    public void TheManeuverPushesOnlyWithTheKickstandUpAndLeaningSteersTheRearWheel()
    {
        Simulation.Start();
        var (vehicle, controller) = Motorbike();
        var maneuver = vehicle.GetComponent<ManeuverController>();
        maneuver.SetInput(1f);
        EngineHost.RunFrames(2);
        Assert.Equal(5f * 1.388889f, maneuver.RawForce, 3);
        Assert.Equal(new Vector3(0f, 0f, maneuver.RawForce), maneuver.ResultForce);

        vehicle.GetInteriorComponent<IKickstand>().Mount(true);
        EngineHost.RunFrames(2);
        Assert.Equal(Vector3.zero, maneuver.ResultForce);

        var lean = vehicle.GetComponent<MotorcycleLeanWorkarround>();
        lean.LeanInput = 0.5f;
        lean.desiredInclination = 0.5f;
        lean.seatSensorLeanFactor = 0f;
        EngineHost.RunFrame();
        Assert.Equal(RigidbodyConstraints.FreezeRotationZ, controller.cachedRigidbody.constraints);
        Assert.True(controller.wheelState[lean.rearWheel.index].steerAngle < 0f);
        Assert.True(controller.data.Get(Channel.Input, InputData.Steer) > 0);
    }
}

public class DrivetrainAidTests
{
    [Fact]
    public void TurtleModeLimitsTheSpeedOnlyWhileTheEngineRuns()
    {
        Simulation.Start();
        var physics = new GameObject("Pickup");
        var controller = physics.AddComponent<VPVehicleController>();
        var vehicle = physics.AddComponent<Vehicle>();
        var turtle = physics.AddComponent<RabbitTurtleControl>();
        EngineHost.RunFrame();
        vehicle.Init(controller);
        EngineHost.RunFrame();

        turtle.SetMode(RabbitTurtleControl.Mode.Turtle);
        controller.data.Set(Channel.Input, InputData.Throttle, 10000);
        EngineHost.RunFrames(300);
        Assert.Equal(25f, controller.speed * 3.6f, 3);

        turtle.SetMode(RabbitTurtleControl.Mode.Rabbit);
        EngineHost.RunFrames(50);
        Assert.True(controller.speed * 3.6f > 25f);

        controller.data.Set(Channel.Input, InputData.Key, -1);
        EngineHost.RunFrame();
        turtle.SetMode(RabbitTurtleControl.Mode.Turtle);
        Assert.Equal(RabbitTurtleControl.Mode.Rabbit, turtle.CurrentMode);
        Assert.False(controller.speedControl.speedLimiter);
    }
}

public class RampTests
{
    [Fact]
    public void TheRampExtendsBlocksTheBrakesAndABlockedRampRefusesToRetract()
    {
        Zenject.SceneContext.ExtraBindingsInstallMethod = container =>
        {
            var prefab = Resources.Load<PlayMakerFSM>("OrchestratorFsm").Fsm;
            prefab.Variables.Add<HutongGames.PlayMaker.FsmBool>("extended");
            prefab.Variables.Add<HutongGames.PlayMaker.FsmBool>("block");
            prefab.AddState("Ramp").Actions.Add(new VehicleDynamics.FSM.GetRampValues { everyFrame = true, isFullyExtended = new HutongGames.PlayMaker.FsmBool { Name = "extended" } });
            prefab.AddState("Block").Actions.Add(new VehicleDynamics.FSM.BlockRamp { block = new HutongGames.PlayMaker.FsmBool { Name = "block", Value = true } });
            prefab.GlobalTransitions.Add(new HutongGames.PlayMaker.FsmTransition { EventName = "Ramp", ToState = "Ramp" });
            prefab.GlobalTransitions.Add(new HutongGames.PlayMaker.FsmTransition { EventName = "Block", ToState = "Block" });
        };
        var sim = Simulation.Start();
        var fsm = GameObject.Find("OrchestratorFsm(Clone)").GetComponent<PlayMakerFSM>();
        var vehicle = sim.Resolve<IVehicleService>().MainVehicle.Dynamics;
        var ramp = (RampControl)vehicle.GetInteriorComponent<IRampControl>();
        var brakes = vehicle.GetInteriorComponent<IVehicleBrakes>();
        var extended = (HutongGames.PlayMaker.FsmBool)fsm.Fsm.Variables.Find("extended");
        ((HutongGames.PlayMaker.FsmBool)fsm.Fsm.Variables.Find("block")).Value = true;
        fsm.SendEvent("Ramp");

        ramp.Extend();
        EngineHost.RunFrames(30);
        Assert.Equal(RampControl.State.Extending, ramp.MainState);
        brakes.SetBrakesInput(0f);
        Assert.Equal(1f, brakes.NormalizedBrakeTorque);
        Assert.False(extended.Value);
        EngineHost.RunFrames(220);
        Assert.Equal(RampControl.State.Extended, ramp.MainState);
        Assert.True(extended.Value);

        fsm.SendEvent("Block");
        int failures = 0;
        ramp.OnRetractingFailed += () => failures++;
        ramp.Retract();
        EngineHost.RunFrames(5);
        Assert.Equal(1, failures);
        Assert.True(ramp.IsFullyExtended);
    }
}
