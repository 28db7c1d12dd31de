// Instrument lamp panels built for their descriptors and driven by the data bus.
using System.Collections.Generic;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudPanelTests
{
    /// <summary>
    /// A lamp is an Image on its own named child; its enabled flag is what the tests read as lit.
    /// </summary>
    internal static Image Lamp(GameObject panel, string name) => HudScreenTests.Child(panel, name).AddComponent<Image>();

    /// <summary>Shows a dashboard screen holding the panel the descriptor describes.</summary>
    internal static T Dashboard<T>(Simulation sim, System.Action<T, GameObject> fill) where T : AbstractHComponentDescriptor
    {
        // The descriptor sits on a "Panel" child of an empty screen prefab named "Dashboard"; fill
        // sets its fields on the prefab before the screen opens.
        var prefab = HudScreenTests.ScreenPrefab<HSCR_Empty>("Dashboard");
        var panel = HudScreenTests.Child(prefab, "Panel");
        fill(panel.AddComponent<T>(), panel);
        var gui = sim.Resolve<IGUIService>();
        gui.ChangeScreen("Dashboard");
        // Returns the instance on the shown screen, not the prefab copy that fill touched.
        return gui.GetUIRoot().GetComponentInChildren<T>();
    }

    /// <summary>How the lamp looked over the given frames.</summary>
    private static HashSet<bool> Watch(Image lamp, int frames)
    {
        // One entry per distinct enabled state seen; a result holding both true and false means
        // the lamp blinked within the frames.
        var seen = new HashSet<bool>();
        for (int i = 0; i < frames; i++)
        {
            EngineHost.RunFrames(1);
            seen.Add(lamp.enabled);
        }
        return seen;
    }

    [Fact]
    public void RoadLampsRunTheLampTestOnKeyOnThenFollowTheBusAndBlink()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var lights = Dashboard<HDES_TP_Lights>(sim, (d, panel) =>
        {
            d.BeamLights = Lamp(panel, "Beam");
            d.LeftBlinker = Lamp(panel, "Left");
            d.RightBlinker = Lamp(panel, "Right");
        });
        // The handler component is present though the test never adds it.
        Assert.NotNull(lights.GetComponent<HCOM_LightsHandler>());
        Assert.False(lights.BeamLights.enabled);

        // Key-on starts a lamp test in which every lamp is lit.
        sim.KeyOn();
        Assert.True(lights.BeamLights.enabled && lights.LeftBlinker.enabled);
        // 110 frames outlast the lamp test; afterwards the lamps follow the bus and the beam lamp
        // is off.
        EngineHost.RunFrames(110);
        Assert.False(lights.BeamLights.enabled);

        bus.Write(DataBusKey.BeamLights, true);
        bus.Write(DataBusKey.LeftBlinkerLights, true);
        // Bus writes change the lamps at once, with no frame between; the blinker then alternates
        // over 60 frames.
        Assert.True(lights.BeamLights.enabled);
        Assert.Equal(new HashSet<bool> { true, false }, Watch(lights.LeftBlinker, 60));
        Assert.False(lights.RightBlinker.enabled);

        // Ignition -1 turns the lamps off.
        bus.Write(DataBusKey.IgnitionKey, -1);
        Assert.False(lights.BeamLights.enabled);
    }

    [Fact]
    public void MachineryLampsMapTheBeamKeysAndBlinkWithTheHazard()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var lights = Dashboard<HDES_EH5000_Lights>(sim, (d, panel) =>
        {
            d.BeamLights = Lamp(panel, "Beam");
            d.FrontLights = Lamp(panel, "Front");
            d.LeftBlinker = Lamp(panel, "Left");
            d.RightBlinker = Lamp(panel, "Right");
        });
        // This panel gets EH5000LightsHandler instead of the road handler.
        Assert.NotNull(lights.GetComponent<EH5000LightsHandler>());
        sim.KeyOn();
        EngineHost.RunFrames(110);

        bus.Write(DataBusKey.BeamLights, true);
        bus.Write(DataBusKey.WarningLights, true);

        // Here the BeamLights key lights FrontLights and leaves BeamLights dark, while
        // WarningLights blinks both blinkers.
        Assert.True(lights.FrontLights.enabled);
        Assert.False(lights.BeamLights.enabled);
        Assert.Equal(new HashSet<bool> { true, false }, Watch(lights.LeftBlinker, 60));
        Assert.Equal(new HashSet<bool> { true, false }, Watch(lights.RightBlinker, 60));
    }

    private static Text[] Digits(GameObject panel, string row)
    {
        var digits = new Text[10];
        // Ten Texts per decimal place, one for each digit 0 to 9, named row plus digit.
        for (int i = 0; i < 10; i++) digits[i] = HudScreenTests.Child(panel, row + i).AddComponent<Text>();
        return digits;
    }

    /// <summary>
    /// The shown digit is the one at full alpha; -1 when none is.
    /// </summary>
    private static int Shown(Text[] digits) => System.Array.FindIndex(digits, d => d.color.a == 1);

    [Fact]
    public void TheLoadPanelShowsTheCargoPercentAsDigitsAndTheLoadCycles()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var load = Dashboard<HDES_IG_LoadPanel>(sim, (d, panel) =>
        {
            d.cargoPercentInGamePanel.show = true;
            d.cargoPercentInGamePanel.CargoPercent = new AbstractHComponentDescriptor.Percent
            {
                NumbersUnit = Digits(panel, "Unit"), NumbersTen = Digits(panel, "Ten"), NumbersHundred = Digits(panel, "Hundred")
            };
            d.LoadCycles = HudScreenTests.Child(panel, "Cycles").AddComponent<Text>();
        });
        var percent = load.cargoPercentInGamePanel.CargoPercent;
        Assert.Equal("0", load.LoadCycles.text);

        bus.Write(DataBusKey.CargoFillRate, 0.45f);
        bus.Write(DataBusKey.LoadCycles, 3);

        // 0.45 shows unit 5 and ten 4, and no hundreds digit is shown for 45.
        Assert.Equal(5, Shown(percent.NumbersUnit));
        Assert.Equal(4, Shown(percent.NumbersTen));
        Assert.Equal(-1, Shown(percent.NumbersHundred));
        Assert.Equal("3", load.LoadCycles.text);
    }

    [Fact]
    public void TheFuelGaugeLightsItsShareOfSegmentsWhileTheEngineRuns()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var gauge = Dashboard<HDES_GP_GasolineByImage>(sim, (d, panel) =>
            d.gasolineImages = new AbstractHComponentDescriptor.ImagesArray { totalImages = new[] { Lamp(panel, "1"), Lamp(panel, "2"), Lamp(panel, "3"), Lamp(panel, "4") } });
        // A segment counts as lit when its colour is white.
        int Lit() => System.Array.FindAll(gauge.gasolineImages.totalImages, i => i.color == Color.white).Length;

        bus.Write(DataBusKey.FillRate, 0.5f);
        // Before driving a fill rate lights nothing, so the same value is written again once
        // StartDriving has run.
        Assert.Equal(0, Lit());
        sim.StartDriving();
        bus.Write(DataBusKey.FillRate, 0.5f);
        // 0.5 of 4 segments is 2, and 0.75 of 4 is 3.
        Assert.Equal(2, Lit());
        bus.Write(DataBusKey.FillRate, 0.75f);
        Assert.Equal(3, Lit());
        bus.Write(DataBusKey.IgnitionKey, -1);
        // Ignition -1 darkens every segment.
        Assert.Equal(0, Lit());
    }

    [Fact]
    public void TheHaulTruckLoadShowsEightsDuringTheLampTestThenTheCargoInTonnes()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var load = Dashboard<HDES_EH5000_Load>(sim, (d, panel) =>
        {
            d.load = HudScreenTests.Child(panel, "Load").AddComponent<Text>();
            d.unloadedTon = HudScreenTests.Child(panel, "Unloaded").AddComponent<Text>();
        });
        bus.Write(DataBusKey.CargoInVehicle, 123456f);

        sim.KeyOn();
        // During the lamp test both readouts show eights.
        Assert.Equal("888", load.load.text);
        Assert.Equal("8.888", load.unloadedTon.text);
        EngineHost.RunFrames(110);

        // 123456 shows "123", whole thousands with the rest dropped; unloaded reads "0" until sand
        // is written.
        Assert.Equal("123", load.load.text);
        Assert.Equal("0", load.unloadedTon.text);

        bus.Write(DataBusKey.SandUnloadedOnGround, 3.75f);
        // 3.75 reads "3.7", cut to one decimal rather than rounded.
        Assert.Equal("3.7", load.unloadedTon.text);
    }
}
