// The electric vehicle controller on the data bus.
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using Xunit;

public class ElectricVehicleTests
{
    /// <summary>
    /// Walks the controller through off, key on in drive, and key off, running two frames after
    /// each change so the bus values are updated before they are read.
    /// </summary>
    [Fact]
    public void TheElectricVehicleStartsOnTheKeyAndDrivesItsMotorInDrive()
    {
        Simulation.Start();
        var ev = new GameObject("EV");
        ev.AddComponent<Rigidbody>();
        var controller = ev.AddComponent<VPElectricVehicleController>();
        EngineHost.RunFrames(2);
        // Before any input, the automatic gear reads 3 and the engine is not working.
        Assert.Equal(3, controller.data.Get(Channel.Input, InputData.AutomaticGear));
        Assert.Equal(0, controller.data.Get(Channel.Vehicle, VehicleData.EngineWorking));

        controller.data.Set(Channel.Input, InputData.Key, 1);
        controller.data.Set(Channel.Input, InputData.AutomaticGear, 4);
        controller.data.Set(Channel.Input, InputData.Throttle, 5000);
        EngineHost.RunFrames(2);
        Assert.Equal(1, controller.data.Get(Channel.Vehicle, VehicleData.EngineWorking));
        Assert.Equal(1, controller.data.Get(Channel.Vehicle, VehicleData.GearboxGear));
        Assert.Equal(4, controller.data.Get(Channel.Vehicle, 13));
        // With throttle set to 5000 in drive, the engine rpm is expected to read 5000 * 1000, that
        // is 5,000,000, and the gearbox gear reads 1.
        Assert.Equal(5000 * 1000, controller.data.Get(Channel.Vehicle, VehicleData.EngineRpm));

        // A key value of -1 switches the engine off again, and the rpm drops back to 0.
        controller.data.Set(Channel.Input, InputData.Key, -1);
        EngineHost.RunFrames(2);
        Assert.Equal(0, controller.data.Get(Channel.Vehicle, VehicleData.EngineWorking));
        Assert.Equal(0, controller.data.Get(Channel.Vehicle, VehicleData.EngineRpm));
    }
}
