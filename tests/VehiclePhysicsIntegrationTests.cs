// notes/top.md J18: the vehicle-physics integration helpers on the user's vehicle.
using System.Linq;
using Rewired;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Xunit;

public class VehiclePhysicsIntegrationTests
{
    [Fact]
    public void TyresChartAndCargoHelpersWorkOnTheUserVehicle()
    {
        var sim = Simulation.Start();
        var controller = (VPVehicleController)sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleBase;
        var body = controller.gameObject;

        var tires = body.AddComponent<FrontRearTires>();
        Assert.Same(tires.frontTires, controller.GetWheelTireFriction(0));
        Assert.Same(tires.frontTires, controller.GetWheelTireFriction(1));
        Assert.Same(tires.rearTires, controller.GetWheelTireFriction(2));
        Assert.Same(tires.rearTires, controller.GetWheelTireFriction(3));

        body.AddComponent<VPPerformanceDisplay>();
        body.AddComponent<RalleriaDisplay>();
        body.AddComponent<VPLiquidCargo>();
        var cargo = body.GetComponent<VPLiquidCargo>();
        body.AddComponent<MoveLiquidCargo>();
        sim.StartDriving();
        ReInput.SetAxis(26, 1f);
        Input.SetKey(KeyCode.Keypad8, true);
        EngineHost.RunFrames(10);

        var chart = (RalleriaDiagnosticsChart)body.GetComponent<VPPerformanceDisplay>().customChart;
        Assert.Equal("Ralleria Diagnosis", chart.Title());
        var speed = chart.dataLogger.channels.Single(c => c.name == "Speed");
        Assert.Equal("0.0 m/s", speed.valueFormat);
        Assert.True(speed.values.Last() > 0f);
        Assert.True(cargo.localPosition.z > 0f);
    }
}
