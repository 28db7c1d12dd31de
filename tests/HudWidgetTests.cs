// HUD widgets created by the GUI service, bridged to the PlayMaker FSMs and the popups.
using System.Reflection;
using TellaDor;
using TellaDor.ZMS;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudWidgetTests
{
    /// <summary>
    /// The prefab is registered under the type's full name, the same key later passed to
    /// CreateHUDElement. The created button must sit under the UI root, and one click must leave
    /// the simulator FSM in its Error state after the button's gOnError event.
    /// </summary>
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
        // The click is given null event data, so the button has to fire its event without reading
        // the pointer data.
        button.OnPointerClick(null);

        Assert.Same(gui.GetUIRoot().transform, button.transform.parent);
        Assert.Equal("Error", sim.Resolve<FsmFactory>().GetSimulatorFsm().GetComponent<PlayMakerFSM>().ActiveStateName);
    }

    /// <summary>
    /// Shows a popup whose prefab has one HDialogButton. Clicking it must pass the signal "ACCEPT"
    /// to the callback, clear LastPopup and remove the popup's button from the GUI service's
    /// hierarchy.
    /// </summary>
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
        // The concrete service is resolved because the test reads LastPopup and searches its child
        // components, which the interface does not give.
        var gui = sim.Resolve<PseudoSimescarGUIService>();
        string signal = null;

        // The callback stores the signal and returns true, and ALL is passed as the close mode.
        gui.ShowPopup(ScriptableObject.CreateInstance<PopUpData>(), "DefaultBlockPopupPrefab", s => { signal = s; return true; }, POPUP_CLOSE_MODE.ALL);
        var shown = gui.GetComponentInChildren<HDialogButton>();
        shown.ProcessOnClick();
        // Unity destroys objects only at the end of a frame, so one frame is run before checking
        // that the popup's button is gone.
        EngineHost.RunFrames(1);

        Assert.Equal("ACCEPT", signal);
        Assert.Null(gui.LastPopup);
        Assert.Null(gui.GetComponentInChildren<HDialogButton>());
    }

    /// <summary>
    /// The exercise button is built with its ExerciseInfo widgets as children, so the asserts can
    /// find them by child name after ApplyData.
    /// </summary>
    [Fact]
    public void AnExerciseButtonShowsItsExerciseAnnouncesItOnSelectAndStoresItsIdOnClick()
    {
        var sim = HudScreenTests.StartHud();
        var prefab = new GameObject("Exercise");
        prefab.AddComponent<Button>();
        var info = new ExerciseInfo
        {
            Name = HudScreenTests.Child(prefab, "Name").AddComponent<Text>(),
            Type = HudScreenTests.Child(prefab, "Type").AddComponent<Image>(),
            PassedCalification = HudScreenTests.Child(prefab, "Passed").AddComponent<Image>(),
            NoPassedCalification = HudScreenTests.Child(prefab, "NotPassed").AddComponent<Image>()
        };
        var action = prefab.AddComponent<HButtonExerciseAction>();
        action.fsmEvent = "gOnError";
        // The exerciseData field is not public, so reflection links the button to the ExerciseInfo
        // that holds its child widgets.
        typeof(HButtonExerciseAction).GetField("exerciseData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(action, info);
        EngineHost.MakeAsset(prefab);
        // The key must match the one passed to CreateHUDElement below, or the prefab is not found.
        Resources.Register(HButtonExerciseAction.ToString(), prefab);
        var gui = sim.Resolve<IGUIService>();
        var announced = new System.Collections.Generic.List<string>();
        // Every ExerciseInfo published on the hub adds its ID to the list, so the list shows how
        // many times the button announced itself.
        sim.Resolve<IEventHUB>().Subscribe<ExerciseInfo>(e => announced.Add(e.ID));

        var button = (HButtonExerciseAction)gui.CreateHUDElement(HButtonExerciseAction.ToString(), gui.GetUIRoot());
        // With Type "0" and Calification "0", the test expects the type image hidden, NotPassed
        // shown and Passed hidden.
        button.ApplyData(new TellaDor.Exercises.Exercise { ID = "E7", Name = "Parking", Type = "0", Calification = "0" });
        // Select comes before click. The test expects select to publish the exercise once, and
        // click to store "E7" as ExerciseID in the context and to drive the simulator FSM to
        // Error.
        button.ProcessOnSelect();
        button.ProcessOnClick();

        Assert.Equal("Parking", button.GetComponentInChildren<Text>().text);
        Assert.False(button.transform.Find("Type").GetComponent<Image>().enabled);
        Assert.True(button.transform.Find("NotPassed").GetComponent<Image>().enabled);
        Assert.False(button.transform.Find("Passed").GetComponent<Image>().enabled);
        Assert.Equal(new[] { "E7" }, announced);
        Assert.Equal("E7", sim.Resolve<IContextService>().GetVariableValue<string>("ExerciseID"));
        Assert.Equal("Error", sim.Resolve<FsmFactory>().GetSimulatorFsm().GetComponent<PlayMakerFSM>().ActiveStateName);
    }

    [Fact]
    public void ANumberTextCountsUpToItsValueAfterItsDelay()
    {
        // The object starts inactive so that target, delay, duration and tryInt are all set before
        // the tween first runs on activation.
        Simulation.Start();
        var go = new GameObject("Score");
        go.SetActive(false);
        var text = go.AddComponent<Text>();
        text.text = "42";
        var tween = go.AddComponent<TweenUITextNumber>();
        Machines.Set(tween, "t", text);
        Machines.Set(tween, "delay", 0.1f);
        Machines.Set(tween, "duration", 1f);
        Machines.Set(tween, "tryInt", true);
        go.SetActive(true);
        // Two frames fall inside the 0.1 s delay, and the text is expected to be empty by then.
        // The later checks sample once partway through the 1 s count, expecting a whole number
        // from 1 to 41, and once after it ends, expecting the full "42".
        EngineHost.RunFrames(2);
        Assert.Equal("", text.text);
        EngineHost.RunFrames(30);
        Assert.InRange(int.Parse(text.text), 1, 41);
        EngineHost.RunFrames(30);
        Assert.Equal("42", text.text);
    }
}
