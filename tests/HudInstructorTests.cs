// notes/hud.md J11: instructor event buttons send their event to the simulator.
using System.Collections.Generic;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

public class HudInstructorTests
{
    [Fact]
    public void AnInstructorEventButtonSendsItsActionOnClickAndAHeldToggleSendsAgainAfterItsTime()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        sim.Resolve<INetworkService>().Connection = new NetworkConnection();
        NetworkServer.active = true;
        try
        {
            var sent = new List<int>();
            sim.Resolve<INetworkMessageService>().RegisterServerMessageHandler(NetMessageType.PI_EVENT, m => sent.Add(m.ReadMessage<PIEventNetMessage>().actionId));
            var prefab = HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor");
            var fog = HudScreenTests.Child(prefab, "Fog");
            fog.AddComponent<Button>();
            fog.AddComponent<HDES_PI_Value>().actionId = 7;
            var horn = HudScreenTests.Child(prefab, "Horn");
            horn.AddComponent<Toggle>();
            var held = horn.AddComponent<HDES_PI_Value>();
            held.actionId = 9;
            held.pressedTime = 1f;
            var gui = sim.Resolve<IGUIService>();
            gui.ChangeScreen("Instructor");
            var values = gui.GetUIRoot().GetComponentsInChildren<HCOM_PI_Value>();
            Selectable clicked = null;
            values[0].OnClickPIButton += s => clicked = s;

            values[0].OnPointerClick(null);
            values[1].OnPointerClick(null);
            values[1].GetComponent<Toggle>().isOn = true;
            Assert.Equal(new[] { 7, 9 }, sent);
            EngineHost.RunFrames(55);

            Assert.Equal(new[] { 7, 9, 9 }, sent);
            Assert.Same(values[0].GetComponent<Button>(), clicked);
        }
        finally
        {
            NetworkServer.active = false;
        }
    }

    private static HDES_PI_UserBehavior DriverStatePanel(Simulation sim)
    {
        ((ContextService)sim.Resolve<IContextService>()).ValidateParameters(new Dictionary<string, string> { { "BREATHALYZER_LEVEL", "HIGH" } });
        var prefab = HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor");
        var panel = HudScreenTests.Child(prefab, "DriverState");
        var d = panel.AddComponent<HDES_PI_UserBehavior>();
        d.RootPanel = panel.AddComponent<RectTransform>();
        Toggle Option(string name) => HudScreenTests.Child(panel, name).AddComponent<Toggle>();
        d.NoneBreathalyzerSelectable = Option("None");
        d.HighBreathalyzerSelectable = Option("High");
        d.CategoryComponent = new AbstractHComponentDescriptor.CategoryComponentInfo
        {
            CategoryButton = HudScreenTests.Child(panel, "Title").AddComponent<Button>(),
            CategoryOptions = new[] { d.NoneBreathalyzerSelectable.gameObject, d.HighBreathalyzerSelectable.gameObject },
            OpeningSprite = HudScreenTests.Child(panel, "Arrow").AddComponent<Image>()
        };
        sim.Resolve<IGUIService>().ChangeScreen("Instructor");
        return sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_PI_UserBehavior>(true);
    }

    [Fact]
    public void ACategoryShowsTheExercisesSettingAndFoldsOnItsTitle()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"),
            ("Product_Has_BreathalyzerLevel", "true"), ("Product_Has_TirednessLevel", "true"));
        var panel = DriverStatePanel(sim);

        Assert.True(((Toggle)panel.HighBreathalyzerSelectable).isOn);
        Assert.False(((Toggle)panel.NoneBreathalyzerSelectable).isOn);
        panel.CategoryComponent.CategoryButton.onClick.Invoke();
        Assert.False(panel.HighBreathalyzerSelectable.gameObject.activeSelf);
        panel.CategoryComponent.CategoryButton.onClick.Invoke();
        Assert.True(panel.HighBreathalyzerSelectable.gameObject.activeSelf);
    }

    [Fact]
    public void ACategoryTheProductLacksIsRemoved()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"), ("Product_Has_BreathalyzerLevel", "true"));
        var panel = DriverStatePanel(sim);
        EngineHost.RunFrames(1);

        Assert.Null(sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_PI_UserBehavior>(true));
    }
}
