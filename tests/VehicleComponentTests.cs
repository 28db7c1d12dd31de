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
