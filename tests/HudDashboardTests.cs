// notes/hud.md J3, J4: dashboard panels brought in later: the speed display, the excavator's mode lamps.
using TellaDor.HUD;
using UnityEngine;
using TellaDor.Services;
using TMPro;
using Xunit;

public class HudDashboardTests
{
    private static HDES_GP_SpeedDisplay SpeedDisplay(Simulation sim) => HudPanelTests.Dashboard<HDES_GP_SpeedDisplay>(sim, (d, panel) =>
        d.velocity = new AbstractHComponentDescriptor.UnitsDisplay
        {
            ValueText = HudScreenTests.Child(panel, "Value").AddComponent<TextMeshProUGUI>(),
            UnitsText = HudScreenTests.Child(panel, "Units").AddComponent<TextMeshProUGUI>()
        });

    [Fact]
    public void SpeedDisplayShowsThreeDigitsOfTheSpeedWhileTheEngineRuns()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var display = SpeedDisplay(sim);

        Rewired.ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(100);
        Rewired.ReInput.SetAxis(26, 0f);
        int speed = (int)bus.Read<float>(DataBusKey.Velocity);
        Assert.True(speed > 0);
        Assert.Equal($"<mspace=0.47em>{speed:000}</mspace>", display.velocity.ValueText.text);
        Assert.Equal("KM/H", display.velocity.UnitsText.text);
    }

    [Fact]
    public void SpeedDisplayRemovesItselfOffTheSimulationStationOrWithADashboardScreen()
    {
        var sim = HudScreenTests.StartHud(("Configuration_HasDashboardScreen", "1"));
        SpeedDisplay(sim);
        EngineHost.RunFrames(1);
        Assert.Null(sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_GP_SpeedDisplay>());
    }

    [Fact]
    public void ExcavatorIdleLampWaitsForTheKeyButPrelubricationDoesNot()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var lamps = HudPanelTests.Dashboard<HDES_EX5500_PrelubHeavyLoadAndOverRun>(sim, (d, panel) =>
        {
            d.overRun = HudPanelTests.Lamp(panel, "Idle");
            d.prelub = HudPanelTests.Lamp(panel, "Prelub");
        });
        Assert.NotNull(lamps.GetComponent<EX5500PrelubHeavyLoadAndOverRunHandler>());

        bus.Write(DataBusKey.IdleMode, true);
        bus.Write(DataBusKey.HydraulicsPrelubrication, true);
        Assert.False(lamps.overRun.enabled);
        Assert.True(lamps.prelub.enabled);

        bus.Write(DataBusKey.IgnitionKey, 0);
        EngineHost.RunFrames(110);
        bus.Write(DataBusKey.IdleMode, true);
        Assert.True(lamps.overRun.enabled);
    }
}
