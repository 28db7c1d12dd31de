// The user vehicle's components: gearbox control, ignition, fuel.
using Rewired;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Xunit;

public class VehicleComponentTests
{
    /// <summary>
    /// Starts the default simulation and runs two frames before reading the main vehicle. The casts
    /// assume its dynamics are a Vehicle over a VPVehicleController and throw otherwise.
    /// </summary>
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
        // The controller is switched to automatic. A separate GearboxController, not the vehicle's
        // own, is wired to it directly with the coroutine service and SetVehiclePhysics.
        controller.gearbox.type = Gearbox.Type.Automatic;
        var gearbox = new GearboxController();
        gearbox.ResolveDependencies(sim.Resolve<ICoroutineService>());
        gearbox.SetVehiclePhysics(controller);

        // Selecting D gives gear 1 after two frames.
        gearbox.SetAutomaticMode((int)GearboxAutomaticGear.D);
        EngineHost.RunFrames(2);
        Assert.Equal((GearboxAutomaticGear.D, 1), (gearbox.GetAutomaticMode(), gearbox.Gear()));

        // A sequential shift of +1 from D enters a temporary manual mode: M with gear 2.
        gearbox.ShiftSecuencialGear(1);
        EngineHost.RunFrames(2);
        Assert.True(gearbox.IsTemporalMode);
        Assert.Equal((GearboxAutomaticGear.M, 2), (gearbox.GetAutomaticMode(), gearbox.Gear()));

        // After 260 more frames the temporary mode has expired and the gearbox is back in D, gear
        // 1.
        EngineHost.RunFrames(260);
        Assert.False(gearbox.IsTemporalMode);
        Assert.Equal((GearboxAutomaticGear.D, 1), (gearbox.GetAutomaticMode(), gearbox.Gear()));
    }

    [Fact]
    public void TheKeyStartsTheEngineOnlyWithTheSelectorInPark()
    {
        var (sim, vehicle, controller) = Spawn();
        // The spawned vehicle's own ignition and selector are read through its interior
        // components, and the selector starts in P.
        var ignition = vehicle.GetInteriorComponent<IIgnitionController>();
        var selector = vehicle.GetInteriorComponent<IGearbox>();
        Assert.Equal(GearboxAutomaticGear.P, selector.GetAutomaticMode());

        // Holding button 30 for two frames brings the status to Drive. Adding button 31 with the
        // selector in P brings it to Ignite and publishes Ignite on the simulation channel.
        ReInput.SetButton(30, true);
        EngineHost.RunFrames(2);
        Assert.Equal(IgnitionState.Drive, ignition.Status);
        ReInput.SetButton(31, true);
        EngineHost.RunFrames(2);
        Assert.Equal(IgnitionState.Ignite, ignition.Status);
        Assert.Equal((int)IgnitionState.Ignite, controller.data.Get(Channel.Simulation, VehiclePhysics.Simulation.IGNITION));

        // Button 31 is released and D selected before it is pressed again, so a fresh press is
        // seen with the selector out of P, and the status stays at Drive.
        ReInput.SetButton(31, false);
        selector.SetAutomaticMode((int)GearboxAutomaticGear.D);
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
        // Counts OnReserve events so the test can check that the reserve notice fires once rather
        // than every frame.
        tank.OnReserve += () => reserves++;

        // After StartDriving with axis 26 held at 1 for 100 frames, the tank holds less than 60
        // and every derived figure is positive: fuel rate, consumption, CO2 total and range.
        sim.StartDriving();
        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(100);
        Assert.True(tank.Quantity < 60f);
        Assert.True(tank.FuelRate > 0f);
        Assert.True(tank.Consumption > 0f);
        Assert.True(tank.AccumulateEmissionsCo2InKg > 0f);
        Assert.True(tank.Range > 0f);

        // A fill rate of 0.05 brings the tank into reserve within ten frames. OnReserve fires
        // exactly once and the engine keeps running on the data bus.
        tank.SetFillRate(0.05f);
        EngineHost.RunFrames(10);
        Assert.Equal(1, reserves);
        Assert.True(sim.Resolve<IDataBusService>().Read<bool>(DataBusKey.EngineRunning));

        // An emptied tank stops the engine within three frames, as EngineRunning on the data bus
        // shows.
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
        // Both lean curves are the constant 1 over 0..1, so their output does not vary across that
        // range. The WheelTurn entries keep their defaults, and rearWheel.index later picks the
        // rear wheel's state.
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
        // Full maneuver input gives, after two frames, a RawForce of 5 × 1.388889 ≈ 6.944, applied
        // entirely along z in ResultForce.
        maneuver.SetInput(1f);
        EngineHost.RunFrames(2);
        Assert.Equal(5f * 1.388889f, maneuver.RawForce, 3);
        Assert.Equal(new Vector3(0f, 0f, maneuver.RawForce), maneuver.ResultForce);

        // After Mount(true) on the kickstand the result force is zero.
        vehicle.GetInteriorComponent<IKickstand>().Mount(true);
        EngineHost.RunFrames(2);
        Assert.Equal(Vector3.zero, maneuver.ResultForce);

        var lean = vehicle.GetComponent<MotorcycleLeanWorkarround>();
        lean.LeanInput = 0.5f;
        lean.desiredInclination = 0.5f;
        lean.seatSensorLeanFactor = 0f;
        EngineHost.RunFrame();
        // After one frame only rotation about z is frozen. The rear wheel steers negative while
        // the published steer input is positive, so the two take opposite signs.
        Assert.Equal(RigidbodyConstraints.FreezeRotationZ, controller.cachedRigidbody.constraints);
        Assert.True(controller.wheelState[lean.rearWheel.index].steerAngle < 0f);
        Assert.True(controller.data.Get(Channel.Input, InputData.Steer) > 0);
    }
}

public class ScooterTests
{
    [Fact]
    public void TheCvtHoldsItsLongestRatioWhenSlowAndKeepsTheEngineAtPeakPowerAboveIt()
    {
        Simulation.Start();
        var cvt = new CVT();
        // The CVT's ratio limits are private fields, set by name through reflection: 3 for
        // maxRatio and 0.8 for minRatio.
        foreach (var (name, value) in new[] { ("maxRatio", 3f), ("minRatio", 0.8f) })
            typeof(CVT).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(cvt, value);
        var physics = new GameObject("Scooter");
        var controller = physics.AddComponent<VPTwoWheelController>();
        var vehicle = physics.AddComponent<Vehicle>();
        vehicle.interiorObjects.Add(cvt);
        EngineHost.RunFrame();
        vehicle.Init(controller);
        // The forward ratio list is taken before the CVT's first frame. After that frame it holds
        // the single ratio 3, and manual gear 1 is selected.
        var ratios = controller.gearbox.forwardGearRatios;

        EngineHost.RunFrame();
        Assert.Equal(new[] { 3f }, ratios);
        Assert.Equal(1, controller.data.Get(Channel.Input, InputData.ManualGear));

        // At speed 20 the ratio follows the formula: 0.35 × 6000 × 0.10471976 ≈ 219.91, divided by
        // 20 × 2.5 × 3 = 150, gives ≈ 1.466, which lies between the 0.8 and 3 limits.
        controller.speed = 20f;
        EngineHost.RunFrame();
        float expected = 0.35f * 6000f * 0.10471976f / (controller.speed * 2.5f * 3f);
        Assert.Equal(expected, controller.gearbox.forwardGearRatios[0], 3);
    }
}

public class DrivetrainAidTests
{
    [Fact]
    public void TheTrucksTurtleButtonLimitsItsSpeedWhileHeld()
    {
        // The simulation starts with Truck as the vehicle type.
        var sim = Simulation.Start(("VEHICLE_TYPE", "Truck"));
        var controller = (VPVehicleController)sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleBase;
        // Held from before the engine starts, so the first mode the running engine takes is turtle.
        ReInput.SetButton(302, true);
        sim.StartDriving();
        ReInput.SetAxis(26, 1f);
        // After 300 frames with axis 26 at 1, speed × 3.6 sits at exactly 25 to three decimals.
        // Fifty frames after button 302 is released it exceeds 25.
        EngineHost.RunFrames(300);
        Assert.Equal(25f, controller.speed * 3.6f, 3);

        ReInput.SetButton(302, false);
        EngineHost.RunFrames(50);
        Assert.True(controller.speed * 3.6f > 25f);
    }
}

public class OffroadTests
{
    [Fact]
    public void WheelsOffTheSceneryGroundsReportOffroadByCountAndBackOnroad()
    {
        var sim = Simulation.Start();
        var physics = new GameObject("Car");
        var controller = physics.AddComponent<VPVehicleController>();
        var vehicle = physics.AddComponent<Vehicle>();
        var offroad = physics.AddComponent<OffroadController>();
        // The container injects the object so OffroadController gets its dependencies, which
        // AddComponent alone does not supply.
        sim.Container.InjectGameObject(physics);
        EngineHost.RunFrame();
        vehicle.Init(controller);
        var reports = new System.Collections.Generic.List<int>();
        offroad.OnOffroad += count => reports.Add(count);
        offroad.OnOnroad += () => reports.Add(0);
        // Each gravel patch sits on the P_Ground layer with the gravel material, centred at the
        // given x and z = 1.3. Its 0.1 height centred at -0.04 spans -0.09 to 0.01.
        GameObject Gravel(float x)
        {
            var gravel = new GameObject("Gravel") { layer = LayerMask.NameToLayer("P_Ground") };
            var box = gravel.AddComponent<BoxCollider>();
            box.sharedMaterial = StartGrounds.Material(StartGrounds.Gravel);
            box.center = new Vector3(x, -0.04f, 1.3f);
            box.size = new Vector3(0.5f, 0.1f, 0.5f);
            return gravel;
        }

        EngineHost.RunFrame();
        Assert.False(offroad.IsOffroad);
        // Adding the left patch produces one report of 1, and adding the right patch a frame later
        // produces a report of 2.
        var left = Gravel(-0.8f);
        EngineHost.RunFrame();
        var right = Gravel(0.8f);
        EngineHost.RunFrame();
        // Lifting the car by 2 leaves wheel 1 ungrounded and adds no report.
        physics.transform.position = Vector3.up * 2;
        EngineHost.RunFrame();
        Assert.False(controller.wheelState[1].grounded);
        physics.transform.position = Vector3.zero;
        // Object.Destroy takes effect at the end of the frame, so two frames run before the list
        // is checked. The expected list ends with the single onroad 0.
        Object.Destroy(left);
        Object.Destroy(right);
        EngineHost.RunFrame();
        EngineHost.RunFrame();
        Assert.Equal(new[] { 1, 2, 0 }, reports);
    }
}

public class RampTests
{
    [Fact]
    public void TheRampExtendsBlocksTheBrakesAndABlockedRampRefusesToRetract()
    {
        // Before the simulation starts, the orchestrator FSM resource gets two bools and two
        // states. Ramp copies the ramp's full extension into extended every frame, and Block runs
        // BlockRamp with block true. Global transitions let the events of the same names enter
        // either state from anywhere.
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
        // This is the instantiated FSM, found by Unity's (Clone) name suffix.
        var fsm = GameObject.Find("OrchestratorFsm(Clone)").GetComponent<PlayMakerFSM>();
        var vehicle = sim.Resolve<IVehicleService>().MainVehicle.Dynamics;
        var ramp = (RampControl)vehicle.GetInteriorComponent<IRampControl>();
        var brakes = vehicle.GetInteriorComponent<IVehicleBrakes>();
        var extended = (HutongGames.PlayMaker.FsmBool)fsm.Fsm.Variables.Find("extended");
        ((HutongGames.PlayMaker.FsmBool)fsm.Fsm.Variables.Find("block")).Value = true;
        // Entering Ramp starts the every-frame copy into extended before the ramp moves.
        fsm.SendEvent("Ramp");

        // Thirty frames into extending, the ramp is still Extending. With brake input 0 the brakes
        // stay at full normalized torque, and extended is still false.
        ramp.Extend();
        EngineHost.RunFrames(30);
        Assert.Equal(RampControl.State.Extending, ramp.MainState);
        brakes.SetBrakesInput(0f);
        Assert.Equal(1f, brakes.NormalizedBrakeTorque);
        Assert.False(extended.Value);
        // By 250 frames the ramp is Extended and the FSM's extended flag has followed.
        EngineHost.RunFrames(220);
        Assert.Equal(RampControl.State.Extended, ramp.MainState);
        Assert.True(extended.Value);

        // With the Block state entered, a retract request fails within five frames, fires
        // OnRetractingFailed exactly once and leaves the ramp fully extended.
        fsm.SendEvent("Block");
        int failures = 0;
        ramp.OnRetractingFailed += () => failures++;
        ramp.Retract();
        EngineHost.RunFrames(5);
        Assert.Equal(1, failures);
        Assert.True(ramp.IsFullyExtended);
    }
}

public class SensorTests
{
    [Fact]
    public void TheSensorsMeasureTheDriveAndTheInclinometerTheSlope()
    {
        var sim = Simulation.Start();
        // Two frames let the spawned vehicle and its sensor controller come up before IsReady is
        // checked.
        EngineHost.RunFrames(2);
        var vehicle = (Vehicle)sim.Resolve<IVehicleService>().MainVehicle.Dynamics;
        var sensors = vehicle.GetInteriorComponent<VehicleDynamics.Sensor.ISensorController>();
        Assert.True(sensors.IsReady);

        sim.StartDriving();
        ReInput.SetAxis(26, 1f);
        // After 100 frames of axis 26 at 1, the sensors' speed matches the vehicle's km/h to one
        // decimal. The mean speed is positive but below the current speed, and the distance
        // matches the body's z. The engine temperature is above 15 and is mirrored on the data
        // bus.
        EngineHost.RunFrames(100);
        Assert.Equal(vehicle.SpeedInKilometersPerHour(), sensors.SpeedInKmPerHour, 1);
        Assert.True(sensors.MeanSpeedInKmPerHour > 0f && sensors.MeanSpeedInKmPerHour < sensors.SpeedInKmPerHour);
        Assert.Equal(vehicle.VehicleBase.transform.position.z, sensors.DistanceTraveledInMeters, 1);
        Assert.True(sensors.EngineTemperature > 15f);
        Assert.Equal(sensors.EngineTemperature, sim.Resolve<IDataBusService>().Read<float>(DataBusKey.EngineTemperature));
        // Elapsed time still shows 00:00 in hours and minutes while TimeInSeconds already exceeds
        // 1.9.
        Assert.Equal("00:00", sensors.TimeInHhMm);
        Assert.True(sensors.TimeInSeconds > 1.9f);
        Assert.False(sensors.EngineIdling);

        // With axis 26 released and axis 0 set to 1, BrakeInMovement is true within two frames and
        // BrakePressure reads 10.
        ReInput.SetAxis(26, 0f);
        ReInput.SetAxis(0, 1f);
        EngineHost.RunFrames(2);
        Assert.True(sensors.BrakeInMovement);
        Assert.Equal(10f, sensors.BrakePressure);

        var body = vehicle.VehicleBase.transform;
        // Lifted off the road, whose contacts are level, the wheels' contact points follow the body.
        body.position += Vector3.up * 2f;
        // A -10° rotation about x reads as a 10° slope and a 10° pitch. Grade is 100 × tan 10° ≈
        // 17.63, the same value the sensors give as SlopePercentage.
        body.rotation = Quaternion.Euler(-10f, 0f, 0f);
        EngineHost.RunFrames(2);
        var inclinometer = vehicle.GetComponent<InclinometerController>();
        Assert.Equal(10f, inclinometer.Slope, 2);
        Assert.Equal(17.63f, inclinometer.Grade, 1);
        Assert.Equal(17.63f, sensors.SlopePercentage, 1);
        Assert.Equal(10f, inclinometer.Pitching, 2);
    }

    [Fact]
    public void TheMotionOutputSendsTheBodyAnglesAndAccelerationsEachStep()
    {
        var sim = Simulation.Start();
        var controller = sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleBase;
        // A UDP listener sits on an ephemeral loopback port with a two-second receive timeout, so
        // a missing packet fails the test instead of hanging it.
        using var listener = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 0));
        listener.Client.ReceiveTimeout = 2000;
        var port = ((System.Net.IPEndPoint)listener.Client.LocalEndPoint).Port;
        var holder = new GameObject("MotionOutput");
        // The holder stays inactive until host and port are set, so the output component first
        // runs already configured.
        holder.SetActive(false);
        holder.transform.SetParent(controller.transform, false);
        var output = holder.AddComponent<VPSimtoolsOutput>();
        output.host = "localhost";
        output.port = port.ToString();
        // These are the values the first packet must carry: 20° about z, and a local acceleration
        // of 9.807 along y.
        controller.transform.rotation = Quaternion.Euler(0f, 0f, 20f);
        controller.localAcceleration = new Vector3(0f, 9.807f, 0f);
        holder.SetActive(true);
        EngineHost.RunFrame();
        // The rotation is set again after the frame, so later frames carry the same 20°.
        controller.transform.rotation = Quaternion.Euler(0f, 0f, 20f);

        var from = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
        var message = System.Text.Encoding.Default.GetString(listener.Receive(ref from));
        var fields = message.Split(',');
        // The message has nine comma-separated fields: the first is 20 and the fourth is 1 for the
        // 9.807 set. The packet comes from the listener's port plus 20.
        Assert.Equal(9, fields.Length);
        Assert.Equal(20f, float.Parse(fields[0]), 2);
        Assert.Equal(1f, float.Parse(fields[3]), 3);
        Assert.Equal(port + 20, from.Port);

        // A machine whose culture writes a decimal comma still sends nine fields.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // Under a decimal-comma culture every packet still splits into nine fields and parses with
        // the invariant culture, so numbers are written with a point. Only the newest queued
        // packet is kept, and the culture is restored even if a frame throws.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            EngineHost.RunFrame();
            while (listener.Available > 0)
                message = System.Text.Encoding.Default.GetString(listener.Receive(ref from));
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        Assert.Equal(9, message.Split(',').Length);
        Assert.Equal(20f, float.Parse(message.Split(',')[0], System.Globalization.CultureInfo.InvariantCulture), 2);
        holder.SetActive(false);
    }
}
