// notes/hud.md: the instructor's overviews (infraction table, replay controls).
using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.Patterns;
using TellaDor.Services.Replay;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudOverviewTests
{
    /// <summary>An infraction service with a stored list, raising what the test raises.</summary>
    private class Infractions : IInfractionService
    {
        public Action<InfractionEventData> Raise = _ => { };
        public Action<InfractionPointsData> Points = _ => { };
        public List<InfractionEventData> Stored = new List<InfractionEventData>();
        public string ServiceName => "Infractions";
        public bool IsServiceReady => true;
        public int SecurityMaxPoints { get; set; } = 20;
        public int EfficiencyMaxPoints { get; set; }
        public int SecurityCurrentPoints => 0;
        public int EfficiencyCurrentPoints => 0;
        public event ServiceReady OnServiceReady { add { } remove { } }
        public event ServiceInitializationFailed OnServiceFailed { add { } remove { } }
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration) { }
        public void OnExerciseEndInScene() { }
        public void FinalizeInScene() { }
        public int Count(Category category) => 0;
        public int Count(InfractionId id) => 0;
        public void SubscribeAnyInfraction(Action<InfractionEventData> callback) => Raise += callback;
        public void UnSubscribeAnyInfraction(Action<InfractionEventData> callback) => Raise -= callback;
        public void SubscribeInfractionPoints(Action<InfractionPointsData> callback) => Points += callback;
        public void UnSubscribeInfractionPoints(Action<InfractionPointsData> callback) => Points -= callback;
        public void SetDisplayInfractions(bool display) { }
        public bool GetDisplayInfractions() => true;
        public List<InfractionEventData> GetInfractionList() => Stored;
    }

    private static HDES_PI_InfractionsTable InfractionsTable(GameObject screen)
    {
        var panel = HudScreenTests.Child(screen, "Infractions");
        var d = panel.AddComponent<HDES_PI_InfractionsTable>();
        d.scrollViewContent = HudScreenTests.Child(panel, "Content");
        Text Label(string name) => HudScreenTests.Child(panel, name).AddComponent<Text>();
        (d.securityPointsText, d.securitypoints) = (Label("SecurityTitle"), Label("Security"));
        (d.efficiencyPointsText, d.efficiencyPoints) = (Label("EfficiencyTitle"), Label("Efficiency"));
        var row = new GameObject("Row");
        var r = row.AddComponent<HDES_PI_InfractionRowButton>();
        r.icon = HudScreenTests.Child(row, "Icon").AddComponent<Image>();
        r.message = HudScreenTests.Child(row, "Message").AddComponent<Text>();
        r.infractionTime = HudScreenTests.Child(row, "Time").AddComponent<Text>();
        r.button = row.AddComponent<Button>();
        EngineHost.MakeAsset(row);
        d.infractionsTextGO = row;
        return d;
    }

    private static HDES_Replay ReplayControls(GameObject screen)
    {
        var panel = HudScreenTests.Child(screen, "Replay");
        var d = panel.AddComponent<HDES_Replay>();
        d.slider = HudScreenTests.Child(panel, "Slider").AddComponent<HSlider>();
        d.playButton = HudScreenTests.Child(panel, "Play").AddComponent<HEventButton>();
        d.pauseButton = HudScreenTests.Child(panel, "Pause").AddComponent<HEventButton>();
        d.replayTime = HudScreenTests.Child(panel, "Time").AddComponent<Text>();
        return d;
    }

    private static T Shown<T>(Simulation sim, string screen) where T : Component
    {
        sim.Resolve<IGUIService>().ChangeScreen(screen);
        return sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<T>(true);
    }

    [Fact]
    public void TheInstructorsInfractionTableListsTheNewestFirstAndCountsThePointsDown()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var infractions = new Infractions();
        sim.Container.Rebind<IInfractionService>().FromInstance(infractions);
        InfractionsTable(HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor"));
        var table = Shown<HDES_PI_InfractionsTable>(sim, "Instructor");
        Assert.Equal("20/20", table.securitypoints.text);
        Assert.False(table.efficiencyPointsText.gameObject.activeSelf);

        infractions.Raise(new InfractionEventData(InfractionId.Collision, Category.Security, 1, "collision", 125.7f, 10));
        infractions.Raise(new InfractionEventData(InfractionId.ConeCollision, Category.Efficiency, 1, "cone", 130f, 0));
        infractions.Points(new InfractionPointsData(10, 0));

        var rows = table.scrollViewContent.transform;
        Assert.Equal(2, rows.childCount);
        var newest = rows.GetChild(0).GetComponent<HDES_PI_InfractionRowButton>();
        Assert.Equal(("02:10 - ", "cone"), (newest.infractionTime.text, newest.message.text));
        Assert.Equal(HUDDefaultConstants.EfficiencyColor, newest.icon.color);
        Assert.Equal("collision (10)", rows.GetChild(1).GetComponent<HDES_PI_InfractionRowButton>().message.text);
        Assert.Equal("10/20", table.securitypoints.text);
    }

    [Fact]
    public void TheReplayControlsPlayFromTheSliderAndShowElapsedOverTotalTime()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Replay"));
        var replay = new CameraServiceTests.ReplayScene();
        sim.Container.Bind<ISceneReplayService>().FromInstance(replay);
        ReplayControls(HudScreenTests.ScreenPrefab<HSCR_ReplayScreen>("Replay"));
        var controls = Shown<HDES_Replay>(sim, "Replay");
        Assert.Equal("00:00 / 02:00", controls.replayTime.text);

        controls.slider.value = 0.5f;
        controls.playButton.OnPointerClick(null);
        Assert.True(replay.IsPlaying);
        Assert.False(controls.playButton.gameObject.activeSelf);
        replay.CurrentReplayTime = 75f;
        EngineHost.RunFrames(60);
        Assert.Equal("01:15 / 02:00", controls.replayTime.text);
        Assert.Equal(0.625f, controls.slider.value, 3);

        controls.pauseButton.OnPointerClick(null);
        Assert.False(replay.IsPlaying);
        Assert.True(controls.playButton.gameObject.activeSelf);
    }

    [Fact]
    public void AReplayedInfractionsRowSeeksFourSecondsBeforeItAndTheControlsFollowPaused()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Replay"));
        var replay = new CameraServiceTests.ReplayScene { IsPlaying = true };
        sim.Container.Bind<ISceneReplayService>().FromInstance(replay);
        var infractions = new Infractions();
        infractions.Stored.Add(new InfractionEventData(InfractionId.Collision, Category.Security, 1, "collision", 34f, 10));
        infractions.Stored.Add(new InfractionEventData(InfractionId.ConeCollision, Category.Efficiency, 1, "cone", 64f, 5));
        sim.Container.Rebind<IInfractionService>().FromInstance(infractions);
        var screen = HudScreenTests.ScreenPrefab<HSCR_ReplayScreen>("Replay");
        InfractionsTable(screen);
        ReplayControls(screen);
        var table = Shown<HDES_PI_InfractionsTable>(sim, "Replay");
        var controls = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_Replay>();

        var second = table.scrollViewContent.transform.GetChild(1).GetComponent<HDES_PI_InfractionRowButton>();
        Assert.Equal("cone (5)", second.message.text);
        second.button.onClick.Invoke();

        Assert.Equal(60f, replay.CurrentReplayTime);
        Assert.Equal(0.5f, controls.slider.normalizedValue);
        Assert.Equal("01:00 / 02:00", controls.replayTime.text);
        Assert.False(replay.IsPlaying);
    }
}
