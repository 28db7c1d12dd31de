// notes/hud.md J10: infractions heard from the infraction service listed on the in-game message panel.
using System;
using System.Collections.Generic;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.Patterns;
using TellaDor.Configuration;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudInfractionTests
{
    /// <summary>An infraction service that reports what the test raises.</summary>
    private class Infractions : IInfractionService
    {
        public Action<InfractionEventData> Raise = _ => { };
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
        public int Count(Category category) => 0;
        public int Count(InfractionId id) => 0;
        public void SubscribeAnyInfraction(Action<InfractionEventData> callback) => Raise += callback;
        public void UnSubscribeAnyInfraction(Action<InfractionEventData> callback) => Raise -= callback;
        public void SubscribeInfractionPoints(Action<InfractionPointsData> OnInfractionPoints) { }
        public void UnSubscribeInfractionPoints(Action<InfractionPointsData> OnInfractionPoints) { }
        public void SetDisplayInfractions(bool display) { }
        public bool GetDisplayInfractions() => true;
        public List<InfractionEventData> GetInfractionList() => new List<InfractionEventData>();
    }

    [Fact]
    public void EachInfractionIsListedNewestFirstInItsCategoryColourAndFadesAway()
    {
        var sim = HudScreenTests.StartHud();
        var infractions = new Infractions();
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
        EngineHost.MakeAsset(row);
        descriptor.messagePanelPrefab = row;
        sim.Resolve<IGUIService>().ChangeScreen("InGame");

        infractions.Raise(new InfractionEventData(InfractionId.Collision, Category.Security, 1, "collision", 3f, 10));
        infractions.Raise(new InfractionEventData(InfractionId.ConeCollision, Category.Efficiency, 1, "cone", 4f, 5));

        var layout = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<VerticalLayoutGroup>().transform;
        Assert.Equal(2, layout.childCount);
        var newest = layout.GetChild(0).GetComponent<HDES_IG_MessagePanelPrefab>();
        Assert.Equal("cone", newest.message.text);
        Assert.Equal(HUDDefaultConstants.EfficiencyColor, newest.icon.color);
        Assert.Equal(HUDDefaultConstants.SecurityColor, layout.GetChild(1).GetComponent<HDES_IG_MessagePanelPrefab>().icon.color);
        EngineHost.RunFrames(250);
        Assert.Equal(0, layout.childCount);
    }
}
