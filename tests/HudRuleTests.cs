// The rules the HUD screens, popups and panels rest on.
using System.Collections.Generic;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test starts a fresh simulation through HudScreenTests.StartHud and registers its screen
/// prefabs by name, so that ChangeScreen can later find them under that name.
/// </summary>
public class HudRuleTests
{
    [Fact]
    public void AStaticScreenKeepsItsComponentsWhileOthersBuildThemOnEachShow()
    {
        var sim = HudScreenTests.StartHud();
        var gui = sim.Resolve<IGUIService>();
        HudScreenTests.IndicationsPanel(HudScreenTests.ScreenPrefab<HSCR_Empty>("Static"));
        HudScreenTests.IndicationsPanel(HudScreenTests.ScreenPrefab<HSCR_Empty>("Plain"));
        // The static flag goes on the instance found under the UI root after the screen's first
        // show, not on the registered prefab, so only the later shows see it.
        gui.ChangeScreen("Static");
        gui.GetUIRoot().transform.Find("Static").GetComponent<HSCR_Empty>().StaticScreen = true;

        // Plain is shown twice (here and below) and Static twice in all, so the asserts tell apart
        // a screen that rebuilds its components on each show from one that keeps those of its
        // first show.
        gui.ChangeScreen("Plain");
        gui.ChangeScreen("Static");
        gui.ChangeScreen("Plain");

        var root = gui.GetUIRoot().transform;
        // Static keeps the single indications component from its first show, while Plain has one
        // per show: two after two shows.
        Assert.Single(root.Find("Static").GetComponentsInChildren<HCOM_IG_IndicationsPanel>(true));
        Assert.Equal(2, root.Find("Plain").GetComponentsInChildren<HCOM_IG_IndicationsPanel>(true).Length);
        // A screen that is left stays under the UI root but inactive, which is why it can still be
        // found and checked here.
        Assert.False(root.Find("Static").gameObject.activeSelf);
    }

    [Fact]
    public void AScreenGoesBehindDimmedAndComesBackSelectingItsLastObject()
    {
        // The asserts at the end expect the menu to report monitor 2, the configured HUD index,
        // while the instructor screen reports 1.
        var sim = HudScreenTests.StartHud(("Product_Screen_Number", "3"), ("Product_Hud_Monitor_Index_Configuration", "2"));
        // GoFront restores the selection through EventSystem.current, so an event system must
        // exist before it runs.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var prefab = HudScreenTests.ScreenPrefab<HSCR_Empty>("Menu");
        // GoBack and GoFront work on the screen's CanvasGroup, so the prefab needs one before the
        // screen is built from it.
        prefab.AddComponent<CanvasGroup>();
        HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor");
        var gui = sim.Resolve<IGUIService>();
        gui.ChangeScreen("Instructor");
        gui.ChangeScreen("Menu");
        var menu = gui.GetUIRoot().transform.Find("Menu").GetComponent<HSCR_Empty>();
        var button = HudScreenTests.Child(menu.gameObject, "Button");
        menu.lastSelectedObject = button;

        // Going back halves the alpha and blocks input; going front is expected to restore alpha 1
        // and input, and to select lastSelectedObject again.
        menu.GoBack();
        var group = menu.GetComponent<CanvasGroup>();
        Assert.Equal(0.5f, group.alpha);
        Assert.False(group.interactable);
        menu.GoFront();

        Assert.Equal(1f, group.alpha);
        Assert.True(group.interactable);
        Assert.Same(button, EventSystem.current.currentSelectedGameObject);
        Assert.Equal(2, menu.GetMonitorIndexForThisScreen());
        Assert.Equal(1, gui.GetUIRoot().GetComponentInChildren<HSCR_InGamePIScreen>(true).GetMonitorIndexForThisScreen());
    }

    [Fact]
    public void PopupsStackUnlessOpenedOverAllAndCloseNewestFirst()
    {
        var sim = HudScreenTests.StartHud();
        var gui = sim.Resolve<PseudoSimescarGUIService>();
        // PopUpData is a ScriptableObject, so each popup gets its own instance made by
        // CreateInstance.
        PopUpData Data(string message) { var d = ScriptableObject.CreateInstance<PopUpData>(); d.message = message; return d; }
        var heard = new List<string>();

        gui.ShowPopup(Data("first"), "NoPrefab", s => { heard.Add("first " + s); return true; }, POPUP_CLOSE_MODE.LAST);
        gui.ShowPopup(Data("second"), "NoPrefab", s => { heard.Add("second " + s); return true; }, POPUP_CLOSE_MODE.LAST);
        // The signal reaches only the newest popup, so the second popup's callback answers it and
        // the first popup's callback is never called.
        gui.EvaluatePopupSignal("ACCEPT");
        gui.CloseLastPopup();
        // After the signal and one close, the first popup is expected to be the newest one left,
        // so only the second popup has gone.
        Assert.Equal("first", gui.LastPopup.message);
        gui.ShowPopup(Data("third"), "NoPrefab", POPUP_CLOSE_MODE.ALL);
        // Closing a popup opened with POPUP_CLOSE_MODE.ALL is expected to leave no popup, so the
        // older first popup goes with it.
        gui.CloseLastPopup();

        // Closing popups adds nothing to the list, so their callbacks are not called when they
        // close.
        Assert.Equal(new[] { "second ACCEPT" }, heard);
        Assert.Null(gui.LastPopup);
    }

    [Fact]
    public void TurningTheKeyOffDuringTheLampTestDarkensTheLampsForGood()
    {
        var sim = HudScreenTests.StartHud();
        var bus = sim.Resolve<IDataBusService>();
        var prefab = HudScreenTests.ScreenPrefab<HSCR_Empty>("Dashboard");
        var panel = HudScreenTests.Child(prefab, "Lights");
        var lights = panel.AddComponent<HDES_BHP_Lights>();
        lights.FrontLights = HudScreenTests.Child(panel, "Front").AddComponent<Image>();
        lights.Warning = HudScreenTests.Child(panel, "Warning").AddComponent<Image>();
        sim.Resolve<IGUIService>().ChangeScreen("Dashboard");
        var shown = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_BHP_Lights>();
        // The fog lights are on before the key changes, so the front lamp has a reason to be lit.
        bus.Write(DataBusKey.FrontFogLights, true);

        // Writing 0 starts the lamp test, and the warning lamp is expected to light at once.
        bus.Write(DataBusKey.IgnitionKey, 0);
        Assert.True(shown.Warning.enabled);
        EngineHost.RunFrames(10);
        // The key is turned off ten frames into the lamp test.
        bus.Write(DataBusKey.IgnitionKey, -1);
        EngineHost.RunFrames(110);
        // After the test's remaining frames have run, neither lamp may be lit.
        Assert.False(shown.FrontLights.enabled || shown.Warning.enabled);

        // Switching the fog lights off and on again must not relight the front lamp once the key
        // was turned off during the test.
        bus.Write(DataBusKey.FrontFogLights, false);
        bus.Write(DataBusKey.FrontFogLights, true);
        Assert.False(shown.FrontLights.enabled);
    }
}
