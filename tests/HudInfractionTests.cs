// Infractions heard from the infraction service listed on the in-game message panel and counted on the bar.
using System;
using System.Collections.Generic;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.TrainingManager;
using TellaDor.Services.Patterns;
using TellaDor.Configuration;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudInfractionTests
{
    /// <summary>An infraction service with a stored list, raising what the test raises.</summary>
    internal class Infractions : IInfractionService
    {
        /// <summary>
        /// Both delegates start as empty lambdas, so raising one with no subscriber does nothing.
        /// The Subscribe and UnSubscribe methods below add the HUD's callbacks to these delegates
        /// and remove them.
        /// </summary>
        public Action<InfractionEventData> Raise = _ => { };
        public Action<InfractionPointsData> Points = _ => { };
        public List<InfractionEventData> Stored = new List<InfractionEventData>();
        public string ServiceName => "Infractions";
        public bool IsServiceReady => true;
        public int SecurityMaxPoints { get; set; }
        public int EfficiencyMaxPoints { get; set; }
        public int SecurityCurrentPoints => 0;
        public int EfficiencyCurrentPoints => 0;
        public event ServiceReady OnServiceReady { add { } remove { } }
        public event ServiceInitializationFailed OnServiceFailed { add { } remove { } }
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration) { }
        public void OnExerciseEndInScene() { }
        public void FinalizeInScene() { }
        /// <summary>
        /// Counts stands for the service's tally. Count(Category) gives 0 for a category that was
        /// never set, and the bar shows these numbers instead of counting events itself.
        /// </summary>
        public readonly Dictionary<Category, int> Counts = new Dictionary<Category, int>();
        public int Count(Category category) => Counts.TryGetValue(category, out var n) ? n : 0;
        public int Count(InfractionId id) => 0;
        public void SubscribeAnyInfraction(Action<InfractionEventData> callback) => Raise += callback;
        public void UnSubscribeAnyInfraction(Action<InfractionEventData> callback) => Raise -= callback;
        public void SubscribeInfractionPoints(Action<InfractionPointsData> callback) => Points += callback;
        public void UnSubscribeInfractionPoints(Action<InfractionPointsData> callback) => Points -= callback;
        public void SetDisplayInfractions(bool display) { }
        public bool GetDisplayInfractions() => true;
        public List<InfractionEventData> GetInfractionList() => Stored;
    }

    [Fact]
    public void EachInfractionIsListedNewestFirstInItsCategoryColourAndFadesAway()
    {
        var sim = HudScreenTests.StartHud();
        var infractions = new Infractions();
        // Rebind replaces the infraction service already in the container, so the message panel
        // subscribes to this stub when the screen is shown.
        sim.Container.Rebind<IInfractionService>().FromInstance(infractions);
        var screen = HudScreenTests.ScreenPrefab<HSCR_InterludeScreen>("InGame");
        var panel = HudScreenTests.Child(screen, "Messages");
        var descriptor = panel.AddComponent<HDES_IG_MessagePanel>();
        descriptor.verticalLayout = HudScreenTests.Child(panel, "Layout").AddComponent<VerticalLayoutGroup>();
        var row = new GameObject("Row");
        row.AddComponent<CanvasGroup>();
        var rowDescriptor = row.AddComponent<HDES_IG_MessagePanelPrefab>();
        rowDescriptor.message = HudScreenTests.Child(row, "Text").AddComponent<Text>();
        rowDescriptor.icon = HudScreenTests.Child(row, "Icon").AddComponent<Image>();
        // Turning the row into an asset lets the panel instantiate one copy of it per infraction.
        EngineHost.MakeAsset(row);
        descriptor.messagePanelPrefab = row;
        sim.Resolve<IGUIService>().ChangeScreen("InGame");

        // The two infractions arrive in order: Security first, then Efficiency.
        infractions.Raise(new InfractionEventData(InfractionId.Collision, Category.Security, 1, "collision", 3f, 10));
        infractions.Raise(new InfractionEventData(InfractionId.ConeCollision, Category.Efficiency, 1, "cone", 4f, 5));

        var layout = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<VerticalLayoutGroup>().transform;
        // Each infraction adds one row. The later one, "cone", sits at index 0, so new rows are
        // inserted at the top.
        Assert.Equal(2, layout.childCount);
        var newest = layout.GetChild(0).GetComponent<HDES_IG_MessagePanelPrefab>();
        Assert.Equal("cone", newest.message.text);
        // The icon colour comes from the infraction's category, using the colours in
        // HUDDefaultConstants.
        Assert.Equal(HUDDefaultConstants.EfficiencyColor, newest.icon.color);
        Assert.Equal(HUDDefaultConstants.SecurityColor, layout.GetChild(1).GetComponent<HDES_IG_MessagePanelPrefab>().icon.color);
        // After 250 frames both rows have been destroyed, not just faded, because the layout has
        // no children left.
        EngineHost.RunFrames(250);
        Assert.Equal(0, layout.childCount);
    }

    /// <summary>
    /// Builds the infractions bar on the InGame screen with two security bars and one efficiency
    /// bar, shows the screen and returns the live copy. The showCounter argument sets the exercise
    /// option that decides whether the bar is shown.
    /// </summary>
    private static HDES_IG_InfractionsBar InfractionsBar(Simulation sim, Infractions infractions, bool showCounter)
    {
        // The stub is rebound before ChangeScreen so that the bar built by that call finds it.
        sim.Container.Rebind<IInfractionService>().FromInstance(infractions);
        sim.Resolve<IContextService>().CurrentExerciseConfiguration.TrainingManagerExercise.Options.ShowInfractionCounter = showCounter;
        var screen = HudScreenTests.ScreenPrefab<HSCR_InterludeScreen>("InGame");
        var panel = HudScreenTests.Child(screen, "Infractions");
        var d = panel.AddComponent<HDES_IG_InfractionsBar>();
        d.InfractionPanel = panel;
        d.infractionBars = new[] { HudScreenTests.Child(panel, "S1").AddComponent<Image>(), HudScreenTests.Child(panel, "S2").AddComponent<Image>() };
        d.errorBars = new[] { HudScreenTests.Child(panel, "E1").AddComponent<Image>() };
        d.counterInfraction = HudScreenTests.Child(panel, "Security").AddComponent<Text>();
        d.counterError = HudScreenTests.Child(panel, "Efficiency").AddComponent<Text>();
        sim.Resolve<IGUIService>().ChangeScreen("InGame");
        // The search includes inactive objects, because a hidden counter leaves the bar's panel
        // inactive and it would otherwise be missed.
        return sim.Resolve<IGUIService>().GetUIRoot().transform.Find("InGame").GetComponentInChildren<HDES_IG_InfractionsBar>(true);
    }

    [Fact]
    public void TheBarCountsEachCategoryWhenAnInfractionIsWrittenToTheBus()
    {
        var sim = HudScreenTests.StartHud();
        var infractions = new Infractions();
        // Efficiency is already at 1 before the screen opens, which shows that the first counter
        // texts come from Count: security "x0" and efficiency "x1".
        infractions.Counts[Category.Efficiency] = 1;
        var bar = InfractionsBar(sim, infractions, true);
        Assert.Equal("x0", bar.counterInfraction.text);
        Assert.Equal("x1", bar.counterError.text);

        infractions.Counts[Category.Security] = 1;
        // The bar refreshes on a write to DataBusKey.Infraction on the data bus, not on the
        // service's Raise. The number it then shows is read back from Counts, which was set on the
        // line before.
        sim.Resolve<IDataBusService>().Write(DataBusKey.Infraction, new InfractionEventData(InfractionId.Collision, Category.Security, 1, "collision", 3f, 10));

        Assert.Equal("x1", bar.counterInfraction.text);
        // With one security infraction, the first of the two security bars is lit at alpha 1 and
        // the second stays at 0.
        Assert.Equal(1f, bar.infractionBars[0].canvasRenderer.GetAlpha());
        Assert.Equal(0f, bar.infractionBars[1].canvasRenderer.GetAlpha());
    }

    [Fact]
    public void TheBarIsHiddenWhenTheExerciseHidesTheCounter()
    {
        var sim = HudScreenTests.StartHud();
        var bar = InfractionsBar(sim, new Infractions(), false);

        Assert.False(bar.InfractionPanel.activeSelf);
        // When the counter is hidden its text is never written, so a null text is treated as
        // empty.
        Assert.Equal("", bar.counterInfraction.text ?? "");
    }
}
