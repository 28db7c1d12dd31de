// Vehicle panels driven by the bus: the machinery failure and forklift light lamps, the gear display,
// the engine heating bar, the LED tachometer.
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics.Breakdown;
using System.Linq;
using Xunit;

/// <summary>
/// Checks vehicle panels fed from the data bus. Each test builds one panel descriptor with its
/// named lamps or texts and then writes values to the bus.
/// </summary>
public class HudBusPanelTests
{
    [Fact]
    public void DumperFailurePanelFollowsTheBreakdownsWrittenToTheBus()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        // Dashboard builds the panel, and the delegate fills the descriptor's lamps with named
        // images on it.
        var failures = HudPanelTests.Dashboard<HDES_DP_Failures>(sim, (d, panel) =>
        {
            d.EngineFailure = HudPanelTests.Lamp(panel, "Engine");
            d.WaterOverheating = HudPanelTests.Lamp(panel, "Water");
            d.Caution = HudPanelTests.Lamp(panel, "Caution");
        });
        // The panel carries its handler component, DPFailuresHandler, alongside the descriptor.
        Assert.NotNull(failures.GetComponent<DPFailuresHandler>());

        // A breakdown write lights only the lamp for that Id when IsBrokenDown is true; the water
        // lamp stays off.
        bus.Write(DataBusKey.Breakdown, new Breakdown(Id.EngineFailure) { IsBrokenDown = true });
        Assert.True(failures.EngineFailure.enabled);
        Assert.False(failures.WaterOverheating.enabled);

        // The same Id written again without IsBrokenDown turns its lamp off.
        bus.Write(DataBusKey.Breakdown, new Breakdown(Id.EngineFailure));
        Assert.False(failures.EngineFailure.enabled);

        // With the key on, another lamp's update leaves the caution lamp blinking for a failure.
        sim.KeyOn();
        // The 110 frames after key-on let the lamp test end before any failure is written.
        EngineHost.RunFrames(110);
        bus.Write(DataBusKey.Breakdown, new Breakdown(Id.EngineFailure) { IsBrokenDown = true });
        bus.Write(DataBusKey.DumpPosition, 0f);
        EngineHost.RunFrames(30);
        // Over 60 sampled frames, the caution lamp takes both values, two distinct states, which
        // means it is blinking.
        Assert.Equal(2, Enumerable.Range(0, 60).Select(_ => { EngineHost.RunFrames(1); return failures.Caution.enabled; }).Distinct().Count());
    }

    [Fact]
    public void HaulTruckAndExcavatorEngineLampsFollowAnEngineFailureNotTheOilTemperature()
    {
        EngineLampFollowsAnEngineFailure<HDES_EH5000_Failures>((d, panel) =>
        {
            d.engineOverHeat = HudPanelTests.Lamp(panel, "Engine");
            d.oilTemperatureRed = HudPanelTests.Lamp(panel, "OilTemperature");
        }, d => d.engineOverHeat, d => d.oilTemperatureRed);
        EngineLampFollowsAnEngineFailure<HDES_EX5500_Failures>((d, panel) =>
        {
            d.engineOverHeat = HudPanelTests.Lamp(panel, "Engine");
            d.oilTemperatureRed = HudPanelTests.Lamp(panel, "OilTemperature");
        }, d => d.engineOverHeat, d => d.oilTemperatureRed);
    }

    /// <summary>
    /// Shared by both failure descriptors. An oil-temperature breakdown lights only the oil lamp,
    /// and the engine lamp lights only on an EngineFailure breakdown.
    /// </summary>
    private static void EngineLampFollowsAnEngineFailure<T>(System.Action<T, GameObject> fill, System.Func<T, Image> engineLamp, System.Func<T, Image> oilLamp) where T : AbstractHComponentDescriptor
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var failures = HudPanelTests.Dashboard(sim, fill);
        sim.KeyOn();
        EngineHost.RunFrames(110);

        bus.Write(DataBusKey.Breakdown, new Breakdown(Id.HighMotorOilTemperature) { IsBrokenDown = true });
        Assert.True(oilLamp(failures).enabled);
        Assert.False(engineLamp(failures).enabled);
        bus.Write(DataBusKey.Breakdown, new Breakdown(Id.EngineFailure) { IsBrokenDown = true });
        Assert.True(engineLamp(failures).enabled);
    }

    [Fact]
    public void ForkliftLightPanelShowsTheWorkLightsOnTheBusAfterTheLampTest()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var lights = HudPanelTests.Dashboard<HDES_LP_Lights>(sim, (d, panel) =>
        {
            d.FrontLights = HudPanelTests.Lamp(panel, "Front");
            d.BeamLights = HudPanelTests.Lamp(panel, "Beam");
        });
        Assert.NotNull(lights.GetComponent<LPLightsHandler>());

        sim.KeyOn();
        EngineHost.RunFrames(110);
        Assert.False(lights.FrontLights.enabled);
        // After the lamp test, the front lamp follows the FrontWorkLights value on the bus, while
        // the beam lamp stays off.
        bus.Write(DataBusKey.FrontWorkLights, true);
        Assert.True(lights.FrontLights.enabled);
        Assert.False(lights.BeamLights.enabled);
    }

    [Fact]
    public void GearDisplayShowsTheAutomaticModeOnlyWithTheEngineRunning()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var gear = HudPanelTests.Dashboard<HDES_TP_Gear>(sim, (d, panel) =>
        {
            d.Mode = HudScreenTests.Child(panel, "Mode").AddComponent<Text>();
            d.BigGears = new AbstractHComponentDescriptor.LedGearText();
            d.LittleGears = new AbstractHComponentDescriptor.LedGearText();
        });
        Assert.NotNull(gear.GetComponent<HCOM_TP_GearHandler>());

        bus.Write(DataBusKey.EngineRunning, false);
        bus.Write(DataBusKey.IsAutomatic, true);
        // While the engine is not running, the mode text is not "A", even though IsAutomatic is
        // true.
        Assert.NotEqual("A", gear.Mode.text);
        bus.Write(DataBusKey.EngineRunning, true);
        Assert.Equal("A", gear.Mode.text);
    }

    [Fact]
    public void GearDisplayShownBeforeTheVehicleIsReadyShowsTheGearOnceItIs()
    {
        // A VR station loads its scene half a second later, so the panel comes first.
        var sim = HudScreenTests.StartHud(("Configuration_Uses_VR", "1"));
        var bus = sim.Resolve<IDataBusService>();
        // With VR on, the vehicle service is not yet ready when the panel is built.
        Assert.False(sim.Resolve<VehicleDynamics.IVehicleService>().IsServiceReady);
        var gear = HudPanelTests.Dashboard<HDES_TP_Gear>(sim, (d, panel) =>
        {
            d.BigGears = new AbstractHComponentDescriptor.LedGearText();
            d.LittleGears = new AbstractHComponentDescriptor.LedGearText { Gear = HudScreenTests.Child(panel, "Gear").AddComponent<Text>() };
        });
        EngineHost.RunFrames(40);

        bus.Write(DataBusKey.IsAutomatic, true);
        bus.Write(DataBusKey.Gear, 3);
        bus.Write(DataBusKey.EngineRunning, true);
        // The gear written after those frames reaches the little gear text as "3".
        Assert.Equal("3", gear.LittleGears.Gear.text);
    }

    [Fact]
    public void HeatingBarShowsTheEngineTemperatureWhileRunningAndEmptiesWithTheKeyOff()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var heating = HudPanelTests.Dashboard<HDES_GP_HeatingSlider>(sim, (d, panel) =>
        {
            d.heatingSlider = HudScreenTests.Child(panel, "Bar").AddComponent<Slider>();
            d.heatingSlider.maxValue = 120;
        });
        sim.KeyOn();
        bus.Write(DataBusKey.EngineRunning, false);
        bus.Write(DataBusKey.EngineTemperature, 80f);

        bus.Write(DataBusKey.EngineRunning, true);
        // The bar takes the engine temperature once EngineRunning is true, and follows later
        // writes such as 90.
        Assert.Equal(80f, heating.heatingSlider.value);
        bus.Write(DataBusKey.EngineTemperature, 90f);
        Assert.Equal(90f, heating.heatingSlider.value);

        // An IgnitionKey value of -1 empties the bar to 0.
        bus.Write(DataBusKey.IgnitionKey, -1);
        Assert.Equal(0f, heating.heatingSlider.value);
    }

    [Fact]
    public void LedTachometerLightsItsDigitsOfTheRpmAfterTheLampTest()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var rpm = HudPanelTests.Dashboard<HDES_TP_LedRPM>(sim, (d, panel) =>
        {
            Image[] Digits(string name) => Enumerable.Range(0, 10).Select(i => HudPanelTests.Lamp(panel, name + i)).ToArray();
            d.Tachometer = new LedLoaderTachometer { NumbersUnit = Digits("U"), NumbersTen = Digits("T"), NumbersHundred = Digits("H"), NumbersUnitThousand = Digits("K") };
        });
        var tacho = rpm.Tachometer;
        sim.KeyOn();
        // During the lamp test right after key-on, hundreds digit 7 is lit.
        Assert.True(tacho.NumbersHundred[7].enabled);
        EngineHost.RunFrames(150);

        // Each digit array is indexed by its digit value. 1850 lights thousands 1, hundreds 8,
        // tens 5 and units 0, and hundreds 7 goes dark.
        bus.Write(DataBusKey.RPM, 1850f);
        Assert.True(tacho.NumbersUnitThousand[1].enabled && tacho.NumbersHundred[8].enabled && tacho.NumbersTen[5].enabled && tacho.NumbersUnit[0].enabled);
        Assert.False(tacho.NumbersHundred[7].enabled);
    }
}
