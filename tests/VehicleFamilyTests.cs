// The vehicle families that VEHICLE_TYPE chooses, each built by the start from its pieces and driven through its own input.
using System.Linq;
using Rewired;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics;
using Xunit;

public class VehicleFamilyTests
{
    private static (Simulation sim, IUserVehicle vehicle) Start(string type, params (string, string)[] settings)
    {
        var sim = Simulation.Start(new[] { ("VEHICLE_TYPE", type) }.Concat(settings).ToArray());
        EngineHost.RunFrames(3);
        var vehicle = sim.Resolve<IVehicleService>().MainVehicle;
        Assert.Contains(sim.Log, line => line.StartsWith("[Vehicle] " + type + " (id " + vehicle.Id + ") ready"));
        return (sim, vehicle);
    }

    private static void Press(int button)
    {
        ReInput.SetButton(button, true);
        EngineHost.RunFrames(2);
        ReInput.SetButton(button, false);
        EngineHost.RunFrame();
    }

    [Fact]
    public void TheTrucksRetarderBrakesOffTheThrottleTurtleLimitsItAndTheLowRangeEngagesStopped()
    {
        var (sim, truck) = Start("Truck");
        var controller = (VPVehicleController)truck.Dynamics.VehicleBase;
        sim.StartDriving();
        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(200);
        ReInput.SetAxis(26, 0f);
        float coasting = controller.speed;
        Press(StartVehicle.RetarderOff + 5);
        EngineHost.RunFrames(50);
        Assert.Equal(5, controller.data.Get(Channel.Input, InputData.FastRetarder));
        Assert.True(controller.speed < coasting - 2f);

        ReInput.SetButton(302, true);
        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(300);
        Assert.Equal(0, controller.data.Get(Channel.Input, InputData.FastRetarder));
        Assert.Equal(25f, controller.speed * 3.6f, 1);

        ReInput.SetButton(302, false);
        ReInput.SetAxis(26, 0f);
        ReInput.SetAxis(0, 1f);
        EngineHost.RunFrames(200);
        Press(54);
        Press(StartVehicle.TransferLow);
        EngineHost.RunFrames(300);
        Assert.Equal(2.5f, controller.centerDifferential.gearRatio);
        Assert.Contains(sim.Log, line => line.EndsWith("transfer box engaged"));
    }
}
