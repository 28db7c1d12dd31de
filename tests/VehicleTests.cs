// The user's vehicle: spawned from its pieces when the scene initializes, fed by the driver's input, its values carried by the data bus.
using Rewired;
using TellaDor.Services;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehiclePhysics;
using Xunit;

public class VehicleTests
{
    [Fact]
    public void TheUserVehicleIsAssembledFromItsPiecesAndDrivenByTheInput()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        var vehicleService = sim.Resolve<IVehicleService>();
        Assert.True(vehicleService.IsServiceReady);

        var root = (BaseUserVehicle)vehicleService.MainVehicle;
        Assert.Equal(1, root.Id);
        var vehicle = Assert.IsType<Vehicle>(root.Dynamics);
        var controller = Assert.IsType<VPVehicleController>(vehicle.VehicleBase);
        Assert.Same(root.transform, controller.transform.parent);
        Assert.Same(controller.transform, root.Model3D.transform.parent);
        Assert.NotNull(root.GetComponentInVehicle<VPPIntegration>());
        Assert.Equal(LayerMask.NameToLayer("P_UserVehicle"), controller.GetComponent<BoxCollider>().gameObject.layer);
        Assert.NotNull(vehicle.GetInteriorComponent<IVehicleBrakes>());
        Assert.True(root.GetComponent<MotorVehicleInput>().enabled);

        ReInput.SetAxis(26, 1f);
        ReInput.SetAxis(28, -0.5f);
        EngineHost.RunFrames(30);
        Assert.Equal(10000, controller.data.Get(Channel.Input, InputData.Throttle));
        Assert.Equal(-5000, controller.data.Get(Channel.Input, InputData.Steer));
        var dataBus = sim.Resolve<IDataBusService>();
        float velocity = dataBus.Read<float>(DataBusKey.Velocity);
        Assert.True(velocity > 0f);
        Assert.Equal(vehicle.SpeedInKilometersPerHour(), velocity);
        Assert.True(controller.transform.position.z > 0f);

        ReInput.SetAxis(26, 0f);
        ReInput.SetAxis(0, 1f);
        EngineHost.RunFrames(60);
        Assert.Equal(10000, controller.data.Get(Channel.Input, InputData.Brake));
        Assert.Equal(0f, dataBus.Read<float>(DataBusKey.Velocity));
    }
}

public class DataBusTests
{
    [Fact]
    public void TheBasicDashboardShowsTheBusValues()
    {
        var sim = Simulation.Start();
        var dashboard = GameObject.Find("BasicDashboard").GetComponent<BasicDatabusReader>();
        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(20);
        ReInput.SetAxis(26, 0f);
        EngineHost.RunFrames(3);
        var dataBus = sim.Resolve<IDataBusService>();
        Assert.IsType<LiveDataBusService>(dataBus);
        Assert.Equal(string.Format("Velocity {0:0.00} Km/h", dataBus.Read<float>(DataBusKey.Velocity)), dashboard.velocity.text);
        Assert.NotEqual("Velocity 0.00 Km/h", dashboard.velocity.text);

        sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleBase.data.Set(Channel.Input, InputData.ManualGear, 1);
        EngineHost.RunFrames(2);
        Assert.Equal(1, dataBus.Read<int>(DataBusKey.Gear));
        Assert.Equal("Gear Neutral", dashboard.gear.text);
    }
}
