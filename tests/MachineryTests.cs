// The machines set up by the vehicle around their physics
// controllers and hydraulic controls, driven through their interior components and the data bus.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using Xunit;

/// <summary>
/// This is an empty subclass, so the backhoe loader has a force-feedback connection whose
/// InvertPitch the test can read after each seat switch.
/// </summary>
public class TestPlatform : BaseForcefeedbackHardwareConnection { }

public class MachineryTests
{
    /// <summary>
    /// SetParent with worldPositionStays false is called before localPosition is assigned. The
    /// position therefore lands relative to the parent, not in world space.
    /// </summary>
    private static Transform Part(GameObject parent, string name, Vector3 position)
    {
        var part = new GameObject(name).transform;
        part.SetParent(parent.transform, false);
        part.localPosition = position;
        return part;
    }

    /// <summary>
    /// Adds the arm control with its boom joint, plus a VPPIntegration applied on demand. The four
    /// miscellaneous transforms are listed in swing, boom, arm, bucket order, each placed further
    /// back along negative z.
    /// </summary>
    private static void ExcavatorArm(GameObject physics)
    {
        var arm = physics.AddComponent<ExcavatorLoaderControl>();
        arm.boomJoint = Part(physics, "Boom", new Vector3(0f, 1f, -1f));
        var integration = physics.AddComponent<VPPIntegration>();
        integration.whenToApply = VPPIntegration.WhenToApply.OnDemand;
        integration.miscellaneousTransforms = new List<Transform>
        {
            Part(physics, "SwingDirection", new Vector3(0f, 1f, -1f)), Part(physics, "BoomDirection", new Vector3(0f, 1.5f, -2f)),
            Part(physics, "ArmDirection", new Vector3(0f, 2f, -4f)), Part(physics, "BucketDirection", new Vector3(0f, 1f, -6f))
        };
    }

    /// <summary>A tracked excavator with power modes: four tracks a side, a dummy wheel and the arm.</summary>
    private static (Vehicle vehicle, VPHydraulicTrackedVehicleController controller) Excavator()
    {
        // Power modes are switched on so that the ECO/POWER switching test has modes to change
        // between.
        var settings = ScriptableObject.CreateInstance<ExcavatorBackhoeSettings>();
        settings.hasPowerModes = true;
        return Machines.Build<VPHydraulicTrackedVehicleController>(physics =>
        {
            // Nine wheels are made. Indexes 0 to 3 fill the left track slots, 4 to 7 fill the
            // right, and 8 becomes the dummy wheel.
            var tracks = Tracks(physics, 9);
            var excavator = physics.GetComponent<VPHydraulicTrackedVehicleController>();
            (excavator.leftTrack0, excavator.leftTrack1, excavator.leftTrack2, excavator.leftTrack3) = (tracks[0], tracks[1], tracks[2], tracks[3]);
            (excavator.rightTrack0, excavator.rightTrack1, excavator.rightTrack2, excavator.rightTrack3) = (tracks[4], tracks[5], tracks[6], tracks[7]);
            excavator.dummyWheel = tracks[8];
            ExcavatorArm(physics);
        }, settings);
    }

    /// <summary>
    /// Builds count wheels named Track0, Track1 and so on. With count 9 the names run from Track0
    /// to Track8.
    /// </summary>
    private static VPWheelCollider[] Tracks(GameObject physics, int count) =>
        Enumerable.Range(0, count).Select(i => Machines.Wheel(physics, "Track" + i)).ToArray();

    [Fact]
    public void TheBackhoeLoaderSeatSwitchesBetweenTheLoaderArmAndTheBackhoe()
    {
        Simulation.Start();
        // Both switchers are captured inside the build callback, so their transforms can be
        // compared with the cargo's parent after each seat change.
        CargoAnchorSwitcher front = null, back = null;
        var (vehicle, controller) = Machines.Build<VPVehicleController>(physics =>
        {
            var loader = physics.AddComponent<WheelLoaderControl>();
            loader.boomJoint = Part(physics, "LoaderBoom", new Vector3(0f, 1f, 2f));
            ExcavatorArm(physics);
            front = Part(physics, "FrontBucket", new Vector3(0f, 1f, 3f)).gameObject.AddComponent<CargoAnchorSwitcher>();
            back = Part(physics, "RearBucket", new Vector3(0f, 1f, -6f)).gameObject.AddComponent<CargoAnchorSwitcher>();
            // Each switcher anchors to its own transform, so the cargo's parent shows which bucket
            // it was moved to.
            front.settings.anchor = front.transform;
            back.settings.anchor = back.transform;
            Part(physics, "Cargo", Vector3.zero).gameObject.AddComponent<CargoManager>();
            physics.AddComponent<TestPlatform>();
        }, ScriptableObject.CreateInstance<ExcavatorBackhoeSettings>());
        var loaderControl = controller.GetComponent<WheelLoaderControl>();
        var backhoeControl = controller.GetComponent<ExcavatorLoaderControl>();
        var loader = vehicle.GetInteriorComponent<IWheelLoader>();
        var backhoe = vehicle.GetInteriorComponent<IExcavator>();
        var backhoeLoader = vehicle.GetInteriorComponent<IBackhoeLoader>();

        // Both arms get full boom input, but with the default seat only the loader accepts it.
        // After ten frames the loader boom has risen and the backhoe's boomInput is still 0.
        loader.SetBoomInput(1f);
        backhoe.SetBoomInput(1f);
        EngineHost.RunFrames(10);
        Assert.Equal(1f, loaderControl.boomInput);
        Assert.True(loaderControl.boomPosition > 0f);
        Assert.Equal(0f, backhoeControl.boomInput);

        // Moving the seat back swaps which arm takes input. It also reparents the cargo under the
        // rear bucket and sets InvertPitch on the platform.
        backhoeLoader.SetSeatPosition(BackhoeLoader.SeatPositionType.back);
        loader.SetBoomInput(1f);
        backhoe.SetBoomInput(1f);
        EngineHost.RunFrames(10);
        Assert.Equal(0f, loaderControl.boomInput);
        Assert.Equal(1f, backhoeControl.boomInput);
        Assert.True(backhoeControl.boomPosition > 0f);
        var cargo = controller.GetComponentInChildren<CargoManager>();
        Assert.Same(back.transform, cargo.transform.parent);
        Assert.True(controller.GetComponent<TestPlatform>().InvertPitch);

        // Switching back to the front seat takes effect with no frame run. The cargo returns to
        // the front bucket, InvertPitch clears, and the loader arm is enabled.
        backhoeLoader.SetSeatPosition(BackhoeLoader.SeatPositionType.front);
        Assert.Same(front.transform, cargo.transform.parent);
        Assert.False(controller.GetComponent<TestPlatform>().InvertPitch);
        Assert.True(loader.ArmEnabled);
    }

    [Fact]
    public void MachineHydraulicsOnlyMoveWithTheEngineWorkingAndFollowItsRpm()
    {
        Simulation.Start();
        var (vehicle, controller) = Machines.Build<VPVehicleController>(physics =>
        {
            physics.AddComponent<WheelLoaderControl>().boomJoint = Part(physics, "Boom", Vector3.forward);
            physics.AddComponent<DumperControl>();
            physics.AddComponent<StabilizersControl>();
        });
        var engine = vehicle.GetComponent<TestEngine>();
        var loader = vehicle.GetInteriorComponent<IWheelLoader>();
        var dumper = vehicle.GetInteriorComponent<IDumper>();
        var stabilizers = vehicle.GetInteriorComponent<IStabilizers>();
        var dumpControl = controller.GetComponent<DumperControl>();

        // With ArmEnabled false, the loader drops bucket input to 0 inside the setter itself.
        loader.ArmEnabled = false;
        loader.SetBucketInput(1f);
        Assert.Equal(0f, controller.GetComponent<WheelLoaderControl>().bucketInput);

        // The dump rates are read straight after SetDumpInput, so that call sets them from the
        // current rpm. At MaxRpm the extend rate is 0.14 and at IdleRpm it is 0.1, compared to
        // four decimals. The contract rate at idle is 0.15.
        engine.rpm = engine.MaxRpm;
        dumper.SetDumpInput(1f);
        Assert.Equal(0.14f, dumpControl.extendRate, 4);
        engine.rpm = engine.IdleRpm;
        dumper.SetDumpInput(1f);
        Assert.Equal(0.1f, dumpControl.extendRate, 4);
        Assert.Equal(0.15f, dumpControl.contractRate, 4);

        // A single left input keeps the stabilizer moving. After 200 frames its position ratio
        // reaches 1 and it stops reporting movement.
        stabilizers.SetLeftInput(1f);
        Assert.True(stabilizers.IsMoving());
        EngineHost.RunFrames(200);
        Assert.Equal(1f, stabilizers.LeftPositionRatio);
        Assert.False(stabilizers.IsMoving());

        // Once the engine is not working, every hydraulic input reads 0, even with the loader arm
        // enabled again.
        engine.working = false;
        loader.ArmEnabled = true;
        loader.SetBoomInput(1f);
        dumper.SetDumpInput(1f);
        stabilizers.SetRightInput(1f);
        Assert.Equal(0f, controller.GetComponent<WheelLoaderControl>().boomInput);
        Assert.Equal(0f, dumpControl.input);
        Assert.Equal(0f, stabilizers.RightInput);
    }

    [Fact]
    public void TheMotorGraderWritesItsControlsToTheBusAndReportsNormalizedPositions()
    {
        Simulation.Start();
        var (vehicle, controller) = Machines.Build<VPVehicleController>(physics => physics.AddComponent<MotorGraderControl>());
        var grader = vehicle.GetInteriorComponent<IMotograder>();
        // Articulation starts centred, at a normalized position of 0.5.
        Assert.Equal(0.5f, grader.ArticulationNormalizedPosition);

        grader.SetArticulationInput(0.5f);
        grader.SetArticulationAutoCenterInput(true);
        grader.SetRightLiftCylinderInput(-1f);
        grader.SetMoldboardSideShiftInput(1f);
        // Data channel 3 holds the inputs as soon as the setters return. Float inputs are scaled
        // by 10000, so 0.5 becomes 5000, -1 becomes -10000 and 1 becomes 10000, and the
        // auto-center flag becomes 1. They are read at indexes 0, 5, 10 and 1.
        Assert.Equal(5000, controller.data.Get(3, 0));
        Assert.Equal(1, controller.data.Get(3, 1));
        Assert.Equal(-10000, controller.data.Get(3, 5));
        Assert.Equal(10000, controller.data.Get(3, 10));

        // The positive articulation and side-shift inputs carry both normalized positions above
        // their 0.5 start within 20 frames.
        EngineHost.RunFrames(20);
        Assert.True(grader.ArticulationNormalizedPosition > 0.5f);
        Assert.True(grader.MoldboardSideShiftNormalizedPosition > 0.5f);
    }

    [Fact]
    public void TheExcavatorMovesOnTracksAndItsArmStopsWhenBlocked()
    {
        Simulation.Start();
        var (vehicle, controller) = Excavator();
        var arm = controller.GetComponent<ExcavatorLoaderControl>();
        var excavatorArm = vehicle.GetInteriorComponent<IExcavator>();
        var tracksInput = vehicle.GetInteriorComponent<ITracks>();

        // Writing 1 to the Input channel's Key and running two frames makes the Vehicle channel
        // report the engine working. Track inputs are given only after that.
        controller.data.Set(Channel.Input, InputData.Key, 1);
        EngineHost.RunFrames(2);
        Assert.Equal(1, controller.data.Get(Channel.Vehicle, VehicleData.EngineWorking));
        tracksInput.SetLeftTrackInput(1f);
        tracksInput.SetRightTrackInput(-1f);
        Assert.Equal(1f, controller.leftTrackInput);
        Assert.Equal(-1f, controller.rightTrackInput);
        Assert.True(tracksInput.AreTracksMoving());

        // Boom input is sent again on every one of the ten frames before checking that the boom
        // works and its position has risen.
        for (int i = 0; i < 10; i++) { excavatorArm.SetBoomInput(1f); EngineHost.RunFrame(); }
        Assert.True(excavatorArm.IsBoomWorking());
        Assert.True(arm.boomPosition > 0f);

        // This test instance is passed as the blocker. While blocked, fresh boom and track inputs
        // read back as 0 and the boom stops working.
        excavatorArm.SetBlocked(this, true);
        tracksInput.SetBlocked(this, true);
        excavatorArm.SetBoomInput(1f);
        tracksInput.SetLeftTrackInput(1f);
        Assert.Equal(0f, arm.boomInput);
        Assert.Equal(0f, controller.leftTrackInput);
        Assert.False(excavatorArm.IsBoomWorking());
    }

    [Fact]
    public void ExcavatorModesScaleTheArmSpeedsAndThePowerModeSetsTheFastIdle()
    {
        Simulation.Start();
        var (vehicle, controller) = Excavator();
        var arm = controller.GetComponent<ExcavatorLoaderControl>();
        var heavyLoad = vehicle.GetInteriorComponent<IHeavyLoadMode>();
        var powerModes = vehicle.GetInteriorComponent<IHydraulicRPMControl>();
        // The baseline boom rate is read before any mode changes, so the heavy-load scaling can be
        // compared against it.
        float boomRate = arm.boomExtendRate;

        // Heavy-load mode multiplies the boom extend rate by 0.85. Turning it off restores the
        // baseline.
        heavyLoad.SetActive(true);
        Assert.Equal(boomRate * 0.85f, arm.boomExtendRate, 4);
        heavyLoad.SetActive(false);
        Assert.Equal(boomRate, arm.boomExtendRate, 4);

        // Before the engine is started, asking for ECO leaves the mode at POWER. After starting
        // through the Key input, ECO is accepted and the fast idle falls below 2000 rpm.
        powerModes.SetMode(HydraulicRPMControl.Mode.ECO);
        Assert.Equal(HydraulicRPMControl.Mode.POWER, powerModes.PowerMode);
        controller.data.Set(Channel.Input, InputData.Key, 1);
        EngineHost.RunFrames(2);
        powerModes.SetMode(HydraulicRPMControl.Mode.ECO);
        Assert.Equal(HydraulicRPMControl.Mode.ECO, powerModes.PowerMode);
        Assert.True(controller.fastIdleRpm < 2000f);

        // The unlocked-hydraulics failure is ignored while the engine works. With working false it
        // registers, sets IsFailing, and blocks both the tracks and the excavator inputs.
        var failure = vehicle.GetInteriorComponent<IExcavatorIgnitionFailure>();
        failure.SetIgnitionFailure(ExcavatorIgnitionFailure.Cause.UnlockedHydraulics, true);
        Assert.False(failure.IsFailing);
        vehicle.GetComponent<TestEngine>().working = false;
        failure.SetIgnitionFailure(ExcavatorIgnitionFailure.Cause.UnlockedHydraulics, true);
        Assert.True(failure.IsFailing);
        Assert.True(vehicle.GetInteriorComponent<ITracks>().IsBlocked);
        Assert.True(vehicle.GetInteriorComponent<IExcavator>().InputsBlocked);
    }

    [Fact]
    public void AContactAboveTheBucketStopsTheBoomRisingButNotLowering()
    {
        Simulation.Start();
        var settings = ScriptableObject.CreateInstance<ExcavatorBackhoeSettings>();
        settings.isAguilonModeAlwaysActive = true;
        CollisionChecker bucket = null;
        var (vehicle, controller) = Machines.Build<VPVehicleController>(physics =>
        {
            ExcavatorArm(physics);
            // Four checkers are added, and the loop leaves bucket pointing at the last one,
            // BucketChecker.
            foreach (var part in new[] { "SwingChecker", "BoomChecker", "ArmChecker", "BucketChecker" })
                bucket = Part(physics, part, Vector3.zero).gameObject.AddComponent<CollisionChecker>();
        }, settings);
        var arm = controller.GetComponent<ExcavatorLoaderControl>();
        var excavator = vehicle.GetInteriorComponent<IExcavator>();
        var rock = new GameObject("Rock").AddComponent<BoxCollider>();

        // A stay contact at y 10, above the bucket, is delivered by SendMessage instead of
        // physics. While it stands, boomInputGravity becomes 100 and raising input is turned into
        // 0, but the lowering input of -1 passes.
        bucket.SendMessage("OnCollisionStay", new Collision(rock, Vector3.zero, Vector3.zero,
            new ContactPoint(new Vector3(0f, 10f, -2f), Vector3.down, null, rock, 0f)));
        Assert.Equal(100f, arm.boomInputGravity);
        excavator.SetBoomInput(1f);
        Assert.Equal(0f, arm.boomInput);
        excavator.SetBoomInput(-1f);
        Assert.Equal(-1f, arm.boomInput);

        // The exit message clears the contact, so raising input passes again and boomInputGravity
        // drops back to 1.
        bucket.SendMessage("OnCollisionExit", new Collision(rock, Vector3.zero, Vector3.zero));
        excavator.SetBoomInput(1f);
        Assert.Equal(1f, arm.boomInput);
        Assert.Equal(1f, arm.boomInputGravity);
    }

    [Fact]
    public void TheLoaderInputMovesTheBoomAndTheBucketFromTheirAxes()
    {
        var sim = Simulation.Start();
        var (vehicle, controller) = Machines.Build<VPVehicleController>(physics =>
            physics.AddComponent<WheelLoaderControl>().boomJoint = Part(physics, "Boom", Vector3.forward));
        var input = new VehicleDynamics.Input.LoaderInput { enabled = true };
        input.Init(vehicle, sim.Resolve<TellaDor.Services.IInputService>());

        // The frame must run before input.Update so the service holds the new axes. The values 1
        // and -0.5 then reach the loader unchanged as boom and bucket input.
        Rewired.ReInput.SetAxis(252, 1f);
        Rewired.ReInput.SetAxis(253, -0.5f);
        EngineHost.RunFrame();
        input.Update();
        var loader = controller.GetComponent<WheelLoaderControl>();
        Assert.Equal(1f, loader.boomInput);
        Assert.Equal(-0.5f, loader.bucketInput);
    }
}
