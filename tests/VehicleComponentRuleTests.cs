// Rules of the gearbox and ignition parts, on a car set up as the vehicle service sets one up.
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Xunit;

public class GearboxRuleTests
{
    /// <summary>
    /// Builds a car the way the vehicle service does: Rigidbody, VPVehicleController, Vehicle and
    /// VehicleEngine go on one object. A part passed as a Type is added as a component, and any
    /// other part is registered as an interior object. One frame runs, then Init binds the vehicle
    /// to the controller. The ignition tests reuse this helper.
    /// </summary>
    internal static (Vehicle vehicle, VPVehicleController controller) Car(params object[] parts)
    {
        var physics = new GameObject("Car");
        physics.AddComponent<Rigidbody>();
        var controller = physics.AddComponent<VPVehicleController>();
        var vehicle = physics.AddComponent<Vehicle>();
        physics.AddComponent<VehicleEngine>();
        foreach (var part in parts)
            if (part is System.Type type) physics.AddComponent(type);
            else vehicle.interiorObjects.Add(part);
        EngineHost.RunFrame();
        vehicle.Init(controller);
        return (vehicle, controller);
    }

    [Fact]
    public void TheStickStepsThroughTheGearsAndABlockedGearboxTakesNoGear()
    {
        Simulation.Start();
        var gearbox = new GearboxController();
        var stick = new GearboxStateMachine();
        var (vehicle, controller) = Car(gearbox, stick);

        // From neutral, FullUp selects gear 2 and FullDown selects gear 1, and the gearbox follows
        // the stick one frame later.
        stick.NextGear(GearboxStateMachine.Event.FullUp);
        EngineHost.RunFrame();
        Assert.Equal(2, gearbox.Gear());
        stick.NextGear(GearboxStateMachine.Event.FullDown);
        EngineHost.RunFrame();
        Assert.Equal((1, 1), (stick.GetCurrentGear(), gearbox.Gear()));
        // With gear 1 already engaged, SetManualGear(1) reports false.
        Assert.False(gearbox.SetManualGear(1));
        // MiddleDown from gear 1 leaves the stick in 1. MiddleUp then returns both the stick and
        // the gearbox to neutral, 0.
        stick.NextGear(GearboxStateMachine.Event.MiddleDown);
        Assert.Equal(1, stick.GetCurrentGear());
        stick.NextGear(GearboxStateMachine.Event.MiddleUp);
        EngineHost.RunFrame();
        Assert.Equal((0, 0), (stick.GetCurrentGear(), gearbox.Gear()));

        // Once blocked, SetManualGear refuses gear 3 and ShiftManualGear(1) changes nothing, so
        // the gearbox is still in neutral a frame later.
        gearbox.SetBlocked(true);
        Assert.False(gearbox.SetManualGear(3));
        gearbox.ShiftManualGear(1);
        EngineHost.RunFrame();
        Assert.Equal(0, gearbox.Gear());
    }

    [Fact]
    public void HandbrakeParkingLiftsTheStopRequirementForTwoFrames()
    {
        var sim = Simulation.Start();
        var gearbox = new GearboxController();
        var (vehicle, controller) = Car(gearbox);
        // The gearbox is handed the coroutine service before handbrake parking is used, and the
        // controller's gearbox is switched to automatic.
        gearbox.ResolveDependencies(sim.Resolve<ICoroutineService>());
        controller.gearbox.type = Gearbox.Type.Automatic;

        // Asking for P through the handbrake clears parkRequiresStopAndBrakes at once. P is
        // engaged on the next frame, and the requirement is back within three more frames.
        gearbox.SetHandBrakeParking((int)GearboxAutomaticGear.P);
        Assert.False(controller.gearbox.parkRequiresStopAndBrakes);
        EngineHost.RunFrame();
        Assert.Equal(GearboxAutomaticGear.P, gearbox.GetAutomaticMode());
        EngineHost.RunFrames(3);
        Assert.True(controller.gearbox.parkRequiresStopAndBrakes);
    }

    [Fact]
    public void APreselectedGearIsEngagedByTheClutchOrDroppedAfterTheTimeout()
    {
        Simulation.Start();
        var preselector = new GearPreselector();
        var (vehicle, controller) = Car(preselector);
        // The car is in manual gear 2 before anything is preselected.
        controller.data.Set(Channel.Input, InputData.ManualGear, 2);
        EngineHost.RunFrame();

        // A request for 9 is stored as 5. With the clutch input at 9500 the gear becomes 5 within
        // two frames and the preselection is consumed.
        preselector.PreselectGear(9);
        Assert.Equal(5, preselector.PreselectedGear);
        controller.data.Set(Channel.Input, InputData.Clutch, 9500);
        EngineHost.RunFrames(2);
        Assert.Equal(5, controller.data.Get(Channel.Vehicle, VehicleData.GearboxGear));
        Assert.False(preselector.HasPreselectedGear);

        // With the clutch released, a request for -1 stays pending through 499 frames and is
        // dropped by frame 501 without being engaged, so the gear remains 5.
        controller.data.Set(Channel.Input, InputData.Clutch, 0);
        preselector.PreselectGear(-1);
        Assert.True(preselector.HasPreselectedGear);
        EngineHost.RunFrames(499);
        Assert.True(preselector.HasPreselectedGear);
        EngineHost.RunFrames(2);
        Assert.False(preselector.HasPreselectedGear);
        Assert.Equal(5, controller.data.Get(Channel.Vehicle, VehicleData.GearboxGear));
    }
}

public class IgnitionRuleTests
{
    /// <summary>
    /// Reads the ignition value the controller publishes on its simulation channel.
    /// </summary>
    private static int Bus(VehicleBase controller) => controller.data.Get(Channel.Simulation, VehiclePhysics.Simulation.IGNITION);

    [Fact]
    public void ABlockedIgnitionHoldsTheStartAndCutsARunningEngine()
    {
        Simulation.Start();
        var ignition = new IgnitionController();
        var (vehicle, controller) = GearboxRuleTests.Car(ignition);
        var states = new System.Collections.Generic.List<IgnitionState>();
        ignition.OnStatusChanged += states.Add;

        // SetKeyStatus writes Ignite to the channel immediately, before any frame runs.
        ignition.SetKeyStatus(IgnitionState.Ignite);
        Assert.Equal((int)IgnitionState.Ignite, Bus(controller));
        EngineHost.RunFrame();
        // Blocking after a frame of running cuts the status to Off, and the engine has stopped by
        // the next frame.
        ignition.SetBlocked(true);
        Assert.Equal(IgnitionState.Off, ignition.Status);
        EngineHost.RunFrame();
        Assert.False(vehicle.GetInteriorComponent<IEngine>().IsWorking());

        // Unblocking restores Ignite. Blocking again, now with the engine stopped, drops the
        // status only to Drive and publishes Drive. The event list records exactly these four
        // transitions in order.
        ignition.SetBlocked(false);
        ignition.SetBlocked(true);
        Assert.Equal(IgnitionState.Drive, ignition.Status);
        Assert.Equal((int)IgnitionState.Drive, Bus(controller));
        Assert.Equal(new[] { IgnitionState.Ignite, IgnitionState.Off, IgnitionState.Ignite, IgnitionState.Drive }, states);
    }

    [Fact]
    public void EveryBlockerMustLiftAndBlockersChangeNothingWhileTheEngineRuns()
    {
        Simulation.Start();
        var ignition = new MultiBlockableIgnitionController();
        var (vehicle, controller) = GearboxRuleTests.Car(ignition);
        object belt = new object(), door = new object();
        // The key input starts at -1, so the later write of Drive to it is visible.
        controller.data.Set(Channel.Input, InputData.Key, -1);
        EngineHost.RunFrame();

        // With belt lifted but door still set, an Ignite request is held at Drive, which is also
        // written to the key input. Lifting door, the last blocker, releases the held request as
        // Ignite.
        ignition.SetBlocked(belt, true);
        ignition.SetBlocked(door, true);
        ignition.SetBlocked(belt, false);
        ignition.SetKeyStatus(IgnitionState.Ignite);
        Assert.Equal(IgnitionState.Drive, ignition.Status);
        Assert.Equal((int)IgnitionState.Drive, controller.data.Get(Channel.Input, InputData.Key));
        ignition.SetBlocked(door, false);
        Assert.Equal(IgnitionState.Ignite, ignition.Status);

        // Once the engine runs, setting a blocker again leaves IsBlocked false.
        EngineHost.RunFrame();
        Assert.True(vehicle.GetInteriorComponent<IEngine>().IsWorking());
        ignition.SetBlocked(belt, true);
        Assert.False(ignition.IsBlocked);
    }

    [Fact]
    public void TheEnginelessIgnitionWritesTheStateBelowItsValueAndIgnoresTheKeyWhileBlocked()
    {
        Simulation.Start();
        var ignition = new IgnitionWithoutEngine();
        var (vehicle, controller) = GearboxRuleTests.Car(ignition);
        // Before any key is turned the channel reads -1.
        Assert.Equal(-1, Bus(controller));

        // This ignition writes one below the state's value, so Drive reaches the channel as Drive
        // - 1.
        ignition.SetKeyStatus(IgnitionState.Drive);
        Assert.Equal((IgnitionState.Drive, (int)IgnitionState.Drive - 1), (ignition.Status, Bus(controller)));
        // While blocked the key is ignored and the status stays Drive. Once unblocked, Off is
        // accepted.
        ignition.SetBlocked(true);
        ignition.SetKeyStatus(IgnitionState.Ignite);
        Assert.Equal(IgnitionState.Drive, ignition.Status);
        ignition.SetBlocked(false);
        ignition.SetKeyStatus(IgnitionState.Off);
        Assert.Equal(IgnitionState.Off, ignition.Status);
    }

    [Fact]
    public void PrelubricationHoldsTheStartForItsTime()
    {
        Simulation.Start();
        var ignition = new MultiBlockableIgnitionController();
        var (vehicle, controller) = GearboxRuleTests.Car(ignition, typeof(HydraulicsPrelubrication));
        var prelubrication = vehicle.GetComponent<HydraulicsPrelubrication>();
        vehicle.GetInteriorComponent<IEngine>().SetFuelRatio(0f);
        EngineHost.RunFrame();

        // One frame after Ignite, HydraulicsPrelubrication is running and holds the status at
        // Drive. It is still holding 300 frames after the key, and by frame 303 it has finished
        // and Ignite is restored.
        ignition.SetKeyStatus(IgnitionState.Ignite);
        EngineHost.RunFrame();
        Assert.True(prelubrication.IsPrelubricating);
        Assert.Equal(IgnitionState.Drive, ignition.Status);
        EngineHost.RunFrames(299);
        Assert.Equal(IgnitionState.Drive, ignition.Status);
        EngineHost.RunFrames(3);
        Assert.False(prelubrication.IsPrelubricating);
        Assert.Equal(IgnitionState.Ignite, ignition.Status);
    }
}
