// The trainee station's telemetry, read off its vehicle's data bus, and the global
// telemetry following the scene's.
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using Xunit;

public class HudTelemetryTests
{
    [Fact]
    public void TheTraineesTelemetryReadsItsBusByTelemetryIdAndTheGlobalTelemetryFollowsIt()
    {
        var sim = HudScreenTests.StartHud();
        var telemetry = sim.Resolve<ITelemetryService>();
        var global = sim.Resolve<IGlobalTelemetryService>();
        var bus = sim.Resolve<IDataBusService>();
        bool gone = false;
        // The flag records whether the global telemetry reported that the scene telemetry went
        // away.
        global.OnSceneTelemetryServiceNoReady += () => gone = true;

        sim.StartDriving();
        Rewired.ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(50);
        // With only the right blinker on, the Indicators value is expected to read 2.
        bus.Write(DataBusKey.RightBlinkerLights, true);

        // Each telemetry id reads its matching bus key: Velocity reads Velocity and MotorRotation
        // reads RPM.
        Assert.Equal(bus.Read<float>(DataBusKey.Velocity), telemetry.GetValue(TelemetryId.Velocity));
        Assert.Equal(bus.Read<float>(DataBusKey.RPM), telemetry.GetValue(TelemetryId.MotorRotation));
        Assert.Equal((float)TelemetryEntry.EMotorStatus.MotorStarted, telemetry.GetValue(TelemetryId.MotorStatus));
        Assert.Equal(2f, telemetry.GetValue(TelemetryId.Indicators));
        // This vehicle has no retarder, so TryGetValue returns false instead of a value.
        Assert.False(telemetry.TryGetValue(TelemetryId.Retarder, out _));
        Assert.True(global.AmSubscribedToService());
        Assert.Equal(telemetry.GetValue(TelemetryId.Velocity), global.GetValue(TelemetryId.Velocity));
        // The global telemetry subscribes to the scene's service, and its vehicle info is the same
        // HudData object.
        Assert.Same(sim.Resolve<VehicleDynamics.IVehicleService>().StaticInfo.HudData, global.VehicleInfo);

        ((ISceneService)telemetry).FinalizeInScene();
        // Finalizing the scene telemetry fires the global not-ready event, and the global service
        // then has no values left.
        Assert.True(gone);
        Assert.False(global.TryGetValue(TelemetryId.Velocity, out _));
    }
}
