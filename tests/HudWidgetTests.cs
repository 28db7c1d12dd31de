// notes/hud.md J17: HUD widgets created by the GUI service, bridged to the PlayMaker FSMs and the popups.
using TellaDor;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudWidgetTests
{
    [Fact]
    public void AnFsmEventButtonSendsItsEventToTheSimulatorFsm()
    {
        var sim = HudScreenTests.StartHud();
        var prefab = new GameObject("Button");
        prefab.AddComponent<Button>();
        prefab.AddComponent<HFsmEventButton>().fsmEvent = "gOnError";
        EngineHost.MakeAsset(prefab);
        Resources.Register(typeof(HFsmEventButton).ToString(), prefab);
        var gui = sim.Resolve<IGUIService>();

        var button = (HFsmEventButton)gui.CreateHUDElement(typeof(HFsmEventButton).ToString(), gui.GetUIRoot());
        button.OnPointerClick(null);

        Assert.Same(gui.GetUIRoot().transform, button.transform.parent);
        Assert.Equal("Error", sim.Resolve<FsmFactory>().GetSimulatorFsm().GetComponent<PlayMakerFSM>().ActiveStateName);
    }

    [Fact]
    public void ADialogButtonPassesItsSignalToThePopupAndClosesIt()
    {
        var sim = HudScreenTests.StartHud();
        var popup = new GameObject("Popup");
        var accept = HudScreenTests.Child(popup, "Accept");
        accept.AddComponent<Button>();
        accept.AddComponent<HDialogButton>().ButtonTitle = HudScreenTests.Child(accept, "Title").AddComponent<Text>();
        EngineHost.MakeAsset(popup);
        Resources.Register("DefaultBlockPopupPrefab", popup);
        var gui = sim.Resolve<PseudoSimescarGUIService>();
        string signal = null;

        gui.ShowPopup(ScriptableObject.CreateInstance<PopUpData>(), "DefaultBlockPopupPrefab", s => { signal = s; return true; }, POPUP_CLOSE_MODE.ALL);
        var shown = gui.GetComponentInChildren<HDialogButton>();
        shown.ProcessOnClick();
        EngineHost.RunFrames(1);

        Assert.Equal("ACCEPT", signal);
        Assert.Null(gui.LastPopup);
        Assert.Null(gui.GetComponentInChildren<HDialogButton>());
    }
}
