// The bulldozer's and the diesel-electric haul truck's controllers on the data
// bus, and the interior components the vehicle sets up around them.
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using Xunit;

public class DrivetrainTests
{
    /// <summary>
    /// Builds count wheels named Track0 onward and assigns them to the slots in order: left tracks
    /// 0 to 3, then right tracks 0 to 3. A count under 8 leaves the last slots empty.
    /// </summary>
    private static void DozerTracks(GameObject physics, int count)
    {
        var dozer = physics.GetComponent<VPBulldozerController>();
        var wheels = Enumerable.Range(0, count).Select(i => Machines.Wheel(physics, "Track" + i)).ToArray();
        var slots = new[] { "leftTrack0", "leftTrack1", "leftTrack2", "leftTrack3", "rightTrack0", "rightTrack1", "rightTrack2", "rightTrack3" };
        for (int i = 0; i < count; i++) Machines.Set(dozer, slots[i], wheels[i]);
    }

    [Fact]
    public void TheBulldozerSelectsGearsSteersWithItsTrackBrakesAndParksInP()
    {
        Simulation.Start();
        var (vehicle, dozer) = Machines.Build<VPBulldozerController>(physics => DozerTracks(physics, 8));
        var bulldozer = vehicle.GetInteriorComponent<IBulldozer>();
        // Inputs are written on the data bus: key on, automatic gear 4, one shift request and
        // throttle at 10000.
        dozer.data.Set(Channel.Input, InputData.Key, 1);
        dozer.data.Set(Channel.Input, InputData.AutomaticGear, 4);
        dozer.data.Set(Channel.Input, InputData.GearShift, 1);
        dozer.data.Set(Channel.Input, InputData.Throttle, 10000);
        EngineHost.RunFrames(2);
        // After two frames vehicle slot 13 reads 4 and slot 12 reads 1, the shift request is
        // cleared to 0, and engine rpm on the bus reads 2000 × 1000.
        Assert.Equal(4, dozer.data.Get(Channel.Vehicle, 13));
        Assert.Equal(1, dozer.data.Get(Channel.Vehicle, 12));
        Assert.Equal(0, dozer.data.Get(Channel.Input, InputData.GearShift));
        Assert.Equal(2000 * 1000, dozer.data.Get(Channel.Vehicle, VehicleData.EngineRpm));

        bulldozer.SetDeceleratorInput(0.5f);
        bulldozer.SetIdleControlInput(0.25f);
        dozer.data.Set(Channel.Input, InputData.Steer, 7500);
        EngineHost.RunFrame();
        // With the decelerator at 0.5, idle control at 0.25 and steer at 7500, Raw_Cruise reads
        // 2500 and engine rpm falls from 2000 × 1000 to 1400 × 1000.
        Assert.Equal(2500, dozer.data.Get(Channel.Input, (int)VPDataIndex.Variable.Raw_Cruise));
        Assert.Equal(1400 * 1000, dozer.data.Get(Channel.Vehicle, VehicleData.EngineRpm));
        // Steering brakes the two sides differently: the four left track wheels get 1000 and the
        // four right ones get 6000.
        Assert.All(dozer.wheels.Take(4), wheel => Assert.Equal(1000f, wheel.brakeTorque));
        Assert.All(dozer.wheels.Skip(4), wheel => Assert.Equal(6000f, wheel.brakeTorque));

        // Full handbrake sets slot 13 to gear P and slot 12 to 0, and puts 11000 of brake torque
        // on every track.
        dozer.data.Set(Channel.Input, InputData.Handbrake, 10000);
        EngineHost.RunFrame();
        Assert.Equal((int)Gearbox.AutomaticGear.P, dozer.data.Get(Channel.Vehicle, 13));
        Assert.Equal(0, dozer.data.Get(Channel.Vehicle, 12));
        Assert.All(dozer.wheels, wheel => Assert.Equal(11000f, wheel.brakeTorque));
    }

    [Fact]
    public void ABulldozerWithoutAllItsTrackWheelsReportsIt()
    {
        var sim = Simulation.Start();
        var physics = new GameObject("Dozer");
        // The object stays inactive while the controller and seven tracks are added, so the
        // controller first runs with the tracks already set, and it must log the missing eighth
        // one.
        physics.SetActive(false);
        physics.AddComponent<Rigidbody>();
        physics.AddComponent<VPBulldozerController>();
        DozerTracks(physics, 7);
        physics.SetActive(true);
        Assert.Contains("Missing VPWheelCollider", sim.Log);
        // The object is destroyed at once so it leaves nothing in the scene.
        Object.DestroyImmediate(physics);
    }

    private static (Vehicle vehicle, VPDieselElectricController truck) HaulTruck()
    {
        Simulation.Start();
        return Machines.Build<VPDieselElectricController>(physics =>
        {
            var truck = physics.GetComponent<VPDieselElectricController>();
            var wheels = Enumerable.Range(0, 7).Select(i => Machines.Wheel(physics, "Wheel" + i)).ToArray();
            (truck.wheelFL, truck.wheelFR, truck.wheelRL0, truck.wheelRR0, truck.wheelRL1, truck.wheelRR1, truck.dummyWheel) = (wheels[0], wheels[1], wheels[2], wheels[3], wheels[4], wheels[5], wheels[6]);
            // The dumper and test input components are added in the same build callback as the
            // wheels.
            physics.AddComponent<DumperControl>();
            physics.AddComponent<TestVehicleInput>();
        });
    }

    [Fact]
    public void TheHaulTruckParksWithItsBrakesAndLimitsItsSpeedUntilTheDumpFloats()
    {
        var (vehicle, truck) = HaulTruck();
        var gearbox = vehicle.GetInteriorComponent<IGearbox>();
        var brakes = vehicle.GetInteriorComponent<IRigidFrameHaulerBrakes>();
        var ignition = vehicle.GetInteriorComponent<IIgnitionControllerWithBlocker>();
        EngineHost.RunFrame();
        Assert.Equal(4, vehicle.GetComponentInChildren<TestVehicleInput>().brakeBusChannel);
        // On the first frame the truck has brake bus channel 4, vehicle slot 13 at 3 and its
        // ignition blocked.
        Assert.Equal(3, truck.data.Get(Channel.Vehicle, 13));
        Assert.True(ignition.IsBlocked);

        brakes.SetParkingBrake(true);
        EngineHost.RunFrames(2);
        Assert.True(truck.parkingBrakeSwitch);
        // With the parking brake on, the switch is set and Input19 reads 10000, and a request for
        // mode 4 is refused, leaving slot 13 at 3.
        Assert.Equal(10000, truck.data.Get(Channel.Input, InputData.Input19));
        gearbox.SetAutomaticMode(4);
        EngineHost.RunFrame();
        Assert.Equal(3, truck.data.Get(Channel.Vehicle, 13));

        brakes.SetParkingBrake(false);
        EngineHost.RunFrames(2);
        // Once the brake is released, the same request takes, forward speed is capped at 10 kph
        // and reverse at 0.
        gearbox.SetAutomaticMode(4);
        EngineHost.RunFrame();
        Assert.Equal(4, truck.data.Get(Channel.Vehicle, 13));
        Assert.True(truck.forwardSpeedLimit);
        Assert.Equal(10f, truck.forwardSpeedLimitKph);
        Assert.Equal(0f, truck.reverseSpeedLimitKph);

        vehicle.GetInteriorComponent<ISafetySpeedLimiter>().IsSpeedControlEnabled = true;
        // With safety speed control on and the dump floating, the forward limit becomes 5 kph
        // while the forward limit flag turns off.
        vehicle.GetInteriorComponent<IDumper>().FloatingDump = true;
        EngineHost.RunFrame();
        Assert.Equal(5f, truck.forwardSpeedLimitKph);
        Assert.False(truck.forwardSpeedLimit);
    }

    [Fact]
    public void AGearModeChangeAgainstTheMotionIsRefused()
    {
        var (_, truck) = HaulTruck();
        truck.data.Set(Channel.Input, InputData.AutomaticGear, 4);
        EngineHost.RunFrame();
        Assert.Equal(4, truck.data.Get(Channel.Vehicle, 13));

        // At speed 2 a change from mode 4 to 2 is refused: slot 13 stays 4 and the request on the
        // input bus is written back to 4.
        truck.speed = 2f;
        truck.data.Set(Channel.Input, InputData.AutomaticGear, 2);
        EngineHost.RunFrame();
        Assert.Equal(4, truck.data.Get(Channel.Vehicle, 13));
        Assert.Equal(4, truck.data.Get(Channel.Input, InputData.AutomaticGear));
    }

    [Fact]
    public void CruiseEngagesFromItsPreselectionWhenMovingAndDropsOutOnTheBrakeOrWhenParked()
    {
        var (vehicle, truck) = HaulTruck();
        var speedMode = vehicle.GetInteriorComponent<IAutoSpeedMode>();
        var brakes = vehicle.GetInteriorComponent<IRigidFrameHaulerBrakes>();
        speedMode.SetSwitch(PreselectionAutoSpeedMode.CruisePreselected);
        // At rest, SetAccel leaves cruise preselected with a target of 1.
        speedMode.SetAccel();
        Assert.Equal(PreselectionAutoSpeedMode.CruisePreselected, speedMode.ActiveAutoSpeedMode);
        Assert.Equal(1f, speedMode.TargetSpeed);

        truck.speed = 5f;
        // At speed 5, two presses engage cruise in both the speed mode and the controller, with
        // the target at 2 kph.
        speedMode.SetAccel();
        speedMode.SetAccel();
        Assert.Equal(PreselectionAutoSpeedMode.Cruise, speedMode.ActiveAutoSpeedMode);
        Assert.Equal(VPDieselElectricController.AutoSpeedMode.Cruise, truck.autoSpeedMode);
        Assert.Equal(2f, truck.cruiseControlSpeedKph);

        // The service brake drops cruise back to preselected and turns the controller's mode off.
        brakes.SetServiceBrake(0.5f);
        EngineHost.RunFrame();
        Assert.Equal(PreselectionAutoSpeedMode.CruisePreselected, speedMode.ActiveAutoSpeedMode);
        Assert.Equal(VPDieselElectricController.AutoSpeedMode.Off, truck.autoSpeedMode);

        // Setting the parking brake while moving at 5 marks the brakes blocked and keeps the
        // preselection.
        brakes.SetParkingBrake(true);
        EngineHost.RunFrame();
        Assert.True(brakes.BlockedBrakes);
        Assert.Equal(PreselectionAutoSpeedMode.CruisePreselected, speedMode.ActiveAutoSpeedMode);

        // Once stopped, releasing and setting the parking brake clears the block and turns the
        // preselection off.
        truck.speed = 0f;
        brakes.SetParkingBrake(false);
        EngineHost.RunFrame();
        brakes.SetParkingBrake(true);
        EngineHost.RunFrame();
        Assert.False(brakes.BlockedBrakes);
        Assert.Equal(PreselectionAutoSpeedMode.Off, speedMode.ActiveAutoSpeedMode);
    }

    [Fact]
    public void TheCarsDBoxOutputSendsTheMotionPlatformItsEngineAndGear()
    {
        var sim = Simulation.Start();
        sim.StartDriving();
        Rewired.ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(20);
        var car = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Dynamics.VehicleBase;
        Assert.Equal("Car", DBoxWrapper.Config.VehicleTypeName);
        // The motion platform gets the car type name, the bus rpm divided by 1000 and gear 1 after
        // 20 frames at full axis 26.
        Assert.Equal(car.data.Get(Channel.Vehicle, VehicleData.EngineRpm) / 1000, DBoxWrapper.Telemetry.EngineRpm);
        Assert.Equal(1, DBoxWrapper.Telemetry.TransmissionGear);
    }
}
