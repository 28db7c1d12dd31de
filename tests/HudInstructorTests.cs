// The instructor's panels mirror the student's telemetry; its event buttons send events.
using System.Collections.Generic;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.Patterns;
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

public class HudInstructorTests
{
    /// <summary>
    /// Events reach the server handler through PI_EVENT and are collected by action id in send
    /// order.
    /// </summary>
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
            // Fog is a button with action 7. Horn is a toggle with action 9 and a pressed time of
            // 1, and is created second, so it is values[1] in the hierarchy order returned by
            // GetComponentsInChildren.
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

            // Clicking both sends 7, then 9, at once. The horn toggle is then left on, and after
            // 55 frames a second 9 must follow while no further 7 is sent.
            values[0].OnPointerClick(null);
            values[1].OnPointerClick(null);
            values[1].GetComponent<Toggle>().isOn = true;
            Assert.Equal(new[] { 7, 9 }, sent);
            EngineHost.RunFrames(55);

            Assert.Equal(new[] { 7, 9, 9 }, sent);
            // OnClickPIButton passes the clicked object's Button as the Selectable.
            Assert.Same(values[0].GetComponent<Button>(), clicked);
        }
        finally
        {
            NetworkServer.active = false;
        }
    }

    /// <summary>
    /// The breathalyzer level is validated as HIGH before the screen is built, so the High option
    /// starts on. The panel is looked up with inactive objects included.
    /// </summary>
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
        // The category's options are the None and High toggle objects. Its title button folds them
        // and unfolds them.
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

        // A first click on the title deactivates the options and a second click reactivates them.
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
        // Only the breathalyzer flag is set, without tirednessLevel. The panel must no longer
        // exist after one frame, even when inactive objects are searched.
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"), ("Product_Has_BreathalyzerLevel", "true"));
        var panel = DriverStatePanel(sim);
        EngineHost.RunFrames(1);

        Assert.Null(sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_PI_UserBehavior>(true));
    }

    /// <summary>The student's telemetry as the test sets it.</summary>
    internal class Telemetry : ITelemetryService
    {
        /// <summary>
        /// Tests set values by id. GetValue throws for an id that was never set, TryGetValue
        /// returns false, and ExistsTelemetryInfo is true only once a value exists.
        /// </summary>
        public readonly Dictionary<TelemetryId, float> Values = new Dictionary<TelemetryId, float>();
        public string ServiceName => "Telemetry";
        public bool IsServiceReady => true;
        /// <summary>
        /// The service always reports itself ready, and subscriptions to its events are accepted
        /// and ignored.
        /// </summary>
        public event ServiceReady OnServiceReady { add { } remove { } }
        public event ServiceInitializationFailed OnServiceFailed { add { } remove { } }
        public bool TryGetValue(TelemetryId id, out float value) => Values.TryGetValue(id, out value);
        public float GetValue(TelemetryId id) => Values[id];
        public bool ExistsTelemetryInfo() => Values.Count > 0;
    }

    [Fact]
    public void TheInstructorsLampsFollowTheStudentsTelemetry()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var telemetry = new Telemetry();
        sim.Container.Rebind<ITelemetryService>().FromInstance(telemetry);
        var prefab = HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor");
        var panel = HudScreenTests.Child(prefab, "Lights");
        var d = panel.AddComponent<HDES_TP_Lights>();
        d.BeamLights = HudScreenTests.Child(panel, "Beam").AddComponent<Image>();
        d.LeftBlinker = HudScreenTests.Child(panel, "Left").AddComponent<Image>();
        d.RightBlinker = HudScreenTests.Child(panel, "Right").AddComponent<Image>();
        sim.Resolve<IGUIService>().ChangeScreen("Instructor");
        var lights = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_TP_Lights>();
        Assert.NotNull(lights.GetComponent<HCOM_PI_LightsHandler>());
        Assert.False(lights.BeamLights.enabled);

        // Key position 0 turns the beam lamp on at once as a lamp test; after 110 frames it must
        // be off again.
        telemetry.Values[TelemetryId.IgnitionKey] = 0;
        EngineHost.RunFrames(1);
        Assert.True(lights.BeamLights.enabled);
        EngineHost.RunFrames(110);
        Assert.False(lights.BeamLights.enabled);
        // Dipped lights and indicator value 2 are set. Over 60 frames the right blinker must be
        // seen both on and off, the left must end off, and the beam lamp must be on.
        telemetry.Values[TelemetryId.DipLights] = 1;
        telemetry.Values[TelemetryId.Indicators] = 2;
        var seen = new HashSet<bool>();
        for (int i = 0; i < 60; i++) { EngineHost.RunFrames(1); seen.Add(lights.RightBlinker.enabled); }

        Assert.True(lights.BeamLights.enabled);
        Assert.Equal(new HashSet<bool> { true, false }, seen);
        Assert.False(lights.LeftBlinker.enabled);
    }

    [Fact]
    public void TheInstructorsGearDisplayShowsTheStudentsAutomaticModeOnceTheEngineRuns()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var telemetry = new Telemetry();
        sim.Container.Rebind<ITelemetryService>().FromInstance(telemetry);
        var prefab = HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor");
        var panel = HudScreenTests.Child(prefab, "Gear");
        var d = panel.AddComponent<HDES_TP_Gear>();
        d.Mode = HudScreenTests.Child(panel, "Mode").AddComponent<Text>();
        d.BigGears = new AbstractHComponentDescriptor.LedGearText();
        d.LittleGears = new AbstractHComponentDescriptor.LedGearText();
        sim.Resolve<IGUIService>().ChangeScreen("Instructor");
        var gear = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_TP_Gear>();
        Assert.NotNull(gear.GetComponent<HCOM_PI_TP_GearHandler>());

        // The automatic flag alone must not show "A"; the mode appears only once MotorStatus is 1
        // as well.
        telemetry.Values[TelemetryId.IsAutomatic] = 1;
        EngineHost.RunFrames(1);
        Assert.NotEqual("A", gear.Mode.text);
        telemetry.Values[TelemetryId.MotorStatus] = 1;
        EngineHost.RunFrames(1);
        Assert.Equal("A", gear.Mode.text);
    }

    [Fact]
    public void TheInstructorsGearDisplayShownBeforeTheVehicleIsReadyShowsTheGearOnceItIs()
    {
        // A VR station loads its scene half a second later, so the panel comes first.
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"), ("Configuration_Uses_VR", "1"));
        var telemetry = new Telemetry();
        sim.Container.Rebind<ITelemetryService>().FromInstance(telemetry);
        // The vehicle service is not yet ready when the panel is built.
        Assert.False(sim.Resolve<VehicleDynamics.IVehicleService>().IsServiceReady);
        var prefab = HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor");
        var panel = HudScreenTests.Child(prefab, "Gear");
        var d = panel.AddComponent<HDES_TP_Gear>();
        d.BigGears = new AbstractHComponentDescriptor.LedGearText();
        d.LittleGears = new AbstractHComponentDescriptor.LedGearText { Gear = HudScreenTests.Child(panel, "Value").AddComponent<Text>() };
        sim.Resolve<IGUIService>().ChangeScreen("Instructor");
        var gear = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_TP_Gear>();
        // 40 frames run before any gear telemetry is set. After that, a single frame with
        // automatic mode, gear 3 and the motor on must show "3" in the little gear text.
        EngineHost.RunFrames(40);

        telemetry.Values[TelemetryId.IsAutomatic] = 1;
        telemetry.Values[TelemetryId.GearShift] = 3;
        telemetry.Values[TelemetryId.MotorStatus] = 1;
        EngineHost.RunFrames(1);
        Assert.Equal("3", gear.LittleGears.Gear.text);
    }
}
