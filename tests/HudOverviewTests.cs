// The instructor's overviews (telemetry, infraction table, replay controls, title, cameras, GPS, vehicle panels).
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.Patterns;
using TellaDor.Services.Replay;
using TellaDor.Services.SceneryService;
using TellaDor.Services.Telemetry;
using VehicleDynamics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudOverviewTests
{
    /// <summary>
    /// Builds the instructor's infraction table on a screen prefab: a panel holding the table
    /// component, its scroll content, four point labels and a row template. The setup is done on
    /// the prefab, so callers must look up the copy the GUI service builds, not the returned
    /// component.
    /// </summary>
    private static HDES_PI_InfractionsTable InfractionsTable(GameObject screen)
    {
        var panel = HudScreenTests.Child(screen, "Infractions");
        var d = panel.AddComponent<HDES_PI_InfractionsTable>();
        d.scrollViewContent = HudScreenTests.Child(panel, "Content");
        // Each label gets its own child of the panel, named after its role, so the four texts
        // never share a GameObject.
        Text Label(string name) => HudScreenTests.Child(panel, name).AddComponent<Text>();
        (d.securityPointsText, d.securitypoints) = (Label("SecurityTitle"), Label("Security"));
        (d.efficiencyPointsText, d.efficiencyPoints) = (Label("EfficiencyTitle"), Label("Efficiency"));
        // The row template carries its icon, message and time as children, and its Button on the
        // row itself; the table is expected to copy this row once per infraction.
        var row = new GameObject("Row");
        var r = row.AddComponent<HDES_PI_InfractionRowButton>();
        r.icon = HudScreenTests.Child(row, "Icon").AddComponent<Image>();
        r.message = HudScreenTests.Child(row, "Message").AddComponent<Text>();
        r.infractionTime = HudScreenTests.Child(row, "Time").AddComponent<Text>();
        r.button = row.AddComponent<Button>();
        // The row is made an asset, like the screens in ScreenPrefab, and is then handed to the
        // table as its template.
        EngineHost.MakeAsset(row);
        d.infractionsTextGO = row;
        return d;
    }

    /// <summary>
    /// Builds the replay controls on a screen prefab: a slider, separate play and pause buttons,
    /// and the text that shows elapsed and total time.
    /// </summary>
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

    /// <summary>
    /// Switches the GUI service to the named screen, then searches the UI root for the first T,
    /// inactive objects included. The result is the component on the built screen, which is the one
    /// that reacts to services.
    /// </summary>
    private static T Shown<T>(Simulation sim, string screen) where T : Component
    {
        sim.Resolve<IGUIService>().ChangeScreen(screen);
        return sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<T>(true);
    }

    [Fact]
    public void TheInstructorsInfractionTableListsTheNewestFirstAndCountsThePointsDown()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        // The security maximum of 20 is what the table shows as its full score (20/20) before any
        // points arrive.
        var infractions = new HudInfractionTests.Infractions { SecurityMaxPoints = 20 };
        sim.Container.Rebind<IInfractionService>().FromInstance(infractions);
        // The panel has to be added to the registered prefab before the screen is shown, because
        // Shown builds the screen from that prefab.
        InfractionsTable(HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor"));
        var table = Shown<HDES_PI_InfractionsTable>(sim, "Instructor");
        Assert.Equal("20/20", table.securitypoints.text);
        // The efficiency title stays hidden in this mode even though the table has a label for it.
        Assert.False(table.efficiencyPointsText.gameObject.activeSelf);

        // Raised at 125.7 s with 10 points, then at 130 s with 0 points. The second is newer, so
        // it ends up in the first row.
        infractions.Raise(new InfractionEventData(InfractionId.Collision, Category.Security, 1, "collision", 125.7f, 10));
        infractions.Raise(new InfractionEventData(InfractionId.ConeCollision, Category.Efficiency, 1, "cone", 130f, 0));
        // After this points update the security label drops from 20/20 to 10/20.
        infractions.Points(new InfractionPointsData(10, 0));

        var rows = table.scrollViewContent.transform;
        Assert.Equal(2, rows.childCount);
        var newest = rows.GetChild(0).GetComponent<HDES_PI_InfractionRowButton>();
        // 130 s is 2 min 10 s, so the time reads "02:10 - ". The cone row has 0 points and its
        // message carries no points suffix.
        Assert.Equal(("02:10 - ", "cone"), (newest.infractionTime.text, newest.message.text));
        // The icon takes the colour of the infraction's category, here efficiency.
        Assert.Equal(HUDDefaultConstants.EfficiencyColor, newest.icon.color);
        // The older row, with 10 points, appends them in brackets: "collision (10)".
        Assert.Equal("collision (10)", rows.GetChild(1).GetComponent<HDES_PI_InfractionRowButton>().message.text);
        Assert.Equal("10/20", table.securitypoints.text);
    }

    [Fact]
    public void TheReplayControlsPlayFromTheSliderAndShowElapsedOverTotalTime()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Replay"));
        // This replay scene reports a total length of 120 s, which the controls print as 02:00.
        var replay = new CameraServiceTests.ReplayScene();
        sim.Container.Rebind<ISceneReplayService>().FromInstance(replay);
        ReplayControls(HudScreenTests.ScreenPrefab<HSCR_ReplayScreen>("Replay"));
        var controls = Shown<HDES_Replay>(sim, "Replay");
        // Before playback the elapsed part is zero: "00:00 / 02:00".
        Assert.Equal("00:00 / 02:00", controls.replayTime.text);

        // The slider is moved to the middle before Play. Pressing Play starts the replay and hides
        // the play button, so only pause is offered.
        controls.slider.value = 0.5f;
        controls.playButton.OnPointerClick(null);
        Assert.True(replay.IsPlaying);
        Assert.False(controls.playButton.gameObject.activeSelf);
        // The replay time is set directly, and the controls pick it up over the frames that
        // follow. 75 s of 120 s reads "01:15 / 02:00" and puts the slider at 75 / 120 = 0.625.
        replay.CurrentReplayTime = 75f;
        EngineHost.RunFrames(60);
        Assert.Equal("01:15 / 02:00", controls.replayTime.text);
        Assert.Equal(0.625f, controls.slider.value, 3);

        // Pause stops the replay and brings the play button back.
        controls.pauseButton.OnPointerClick(null);
        Assert.False(replay.IsPlaying);
        Assert.True(controls.playButton.gameObject.activeSelf);
    }

    [Fact]
    public void AReplayedInfractionsRowSeeksFourSecondsBeforeItAndTheControlsFollowPaused()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Replay"));
        // The replay starts out playing, so the test can check that choosing a row pauses it.
        var replay = new CameraServiceTests.ReplayScene { IsPlaying = true };
        sim.Container.Rebind<ISceneReplayService>().FromInstance(replay);
        var infractions = new HudInfractionTests.Infractions { SecurityMaxPoints = 20 };
        // Two stored infractions: a collision at 34 s with 10 points and a cone hit at 64 s with 5
        // points.
        infractions.Stored.Add(new InfractionEventData(InfractionId.Collision, Category.Security, 1, "collision", 34f, 10));
        infractions.Stored.Add(new InfractionEventData(InfractionId.ConeCollision, Category.Efficiency, 1, "cone", 64f, 5));
        sim.Container.Rebind<IInfractionService>().FromInstance(infractions);
        var screen = HudScreenTests.ScreenPrefab<HSCR_ReplayScreen>("Replay");
        // Both panels sit on the same replay screen, so a row click and the controls can be seen
        // together.
        InfractionsTable(screen);
        ReplayControls(screen);
        var table = Shown<HDES_PI_InfractionsTable>(sim, "Replay");
        // This lookup leaves out inactive objects, unlike Shown, so the controls must be active on
        // the built screen.
        var controls = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_Replay>();

        // The row at index 1 holds the cone infraction, which is the second one stored.
        var second = table.scrollViewContent.transform.GetChild(1).GetComponent<HDES_PI_InfractionRowButton>();
        Assert.Equal("cone (5)", second.message.text);
        // Clicking the row seeks the replay to 64 − 4 = 60 s.
        second.button.onClick.Invoke();

        Assert.Equal(60f, replay.CurrentReplayTime);
        // 60 of 120 s puts the slider at half its range and the text at "01:00 / 02:00". The
        // replay was playing before the click and is now paused.
        Assert.Equal(0.5f, controls.slider.normalizedValue);
        Assert.Equal("01:00 / 02:00", controls.replayTime.text);
        Assert.False(replay.IsPlaying);
    }

    [Fact]
    public void TheInstructorsTitleNamesTheStudentsVehicleAndTheScenario()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var db = sim.Resolve<IConfiguration>().OriginalSimParametersDB;
        // Each parameter is looked up, or created if the database lacks it, and added to the list
        // only once.
        foreach (var (id, value) in new[] { ("VEHICLE_TYPE", "Car"), ("SCENARIO", "City") })
        {
            var param = db.GetParamByID(id) ?? new ParamDefinition { Id = id };
            if (!db.Params.Contains(param)) db.Params.Add(param);
            // Any existing value with the same key is removed first, so repeated runs leave a
            // single entry with the lower-case test title (car_title, city_title).
            param.Values.RemoveAll(v => v.Value == value);
            param.Values.Add(new ExerciseParamValue { Value = value, Title = value.ToLower() + "_title" });
        }
        ((ContextService)sim.Resolve<IContextService>()).ValidateParameters(new Dictionary<string, string> { ["SCENARIO"] = "City" });
        var prefab = HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor");
        // The title panel's Text is a sibling object on the prefab, not a child of the panel; the
        // panel only holds a reference to it.
        HudScreenTests.Child(prefab, "Title").AddComponent<HDES_PI_GeneralPanel>().Title = HudScreenTests.Child(prefab, "Text").AddComponent<Text>();

        Assert.Equal("CAR_TITLE - CITY_TITLE", Shown<HDES_PI_GeneralPanel>(sim, "Instructor").Title.text);
    }

    [Fact]
    public void WhileCloneIsOnThePOViewFollowsThePIChoiceAndAPOChoiceTurnsCloneOff()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var panel = HudScreenTests.Child(HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor"), "Cameras");
        var d = panel.AddComponent<HDES_PI_GeneralCamera>();
        // Each camera choice is a child with a camera-button component and a Toggle, and the
        // descriptor stores the Toggle as its Selectable.
        Toggle Button(string name) { var b = HudScreenTests.Child(panel, name); b.AddComponent<HCOM_PI_CameraButton>(); return b.AddComponent<Toggle>(); }
        (d.NextStudentCameraPISelectable, d.NextStudentCameraPOSelectable) = (Button("StudentPI"), Button("StudentPO"));
        (d.FreeCameraPISelectable, d.FreeCameraPOSelectable) = (Button("FreePI"), Button("FreePO"));
        (d.DrivingCameraPISelectable, d.DrivingCameraPOSelectable) = (Button("DrivingPI"), Button("DrivingPO"));
        d.CloneCameraSelectable = Button("Clone");
        // From here on, d is the built screen's copy, not the prefab's.
        d = Shown<HDES_PI_GeneralCamera>(sim, "Instructor");
        // Clicks go through the camera-button component, not the Toggle, so the button's own
        // handling runs.
        void Click(Selectable s) => s.GetComponent<HCOM_PI_CameraButton>().OnPointerClick(null);
        // At start the PO view shows the driving camera and clone mode is on.
        Assert.True(((Toggle)d.DrivingCameraPOSelectable).isOn && ((Toggle)d.CloneCameraSelectable).isOn);

        // With clone on, choosing a PI camera also selects the same camera for PO.
        Click(d.FreeCameraPISelectable);
        Assert.True(((Toggle)d.FreeCameraPOSelectable).isOn);
        // Choosing a PO camera turns clone off, but the clone toggle stays clickable.
        Click(d.DrivingCameraPOSelectable);
        Assert.False(((Toggle)d.CloneCameraSelectable).isOn);
        Assert.True(d.CloneCameraSelectable.interactable);
        ((Toggle)d.FreeCameraPOSelectable).isOn = false;
        Click(d.FreeCameraPISelectable);
        Assert.False(((Toggle)d.FreeCameraPOSelectable).isOn);
        ((Toggle)d.CloneCameraSelectable).isOn = true;
        Click(d.CloneCameraSelectable);
        Assert.False(d.CloneCameraSelectable.interactable);
    }

    [Fact]
    public void TheGPSCameraFollowsTheStudentsVehicleAndZoomsAlongItsCurve()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var minimap = ScriptableObject.CreateInstance<MinimapSetting>();
        // Layer 9 alone (1 << 9 = 512). The GPS camera is expected to copy this mask as its
        // culling mask.
        minimap.MinimapLayers = 1 << 9;
        // Registered under the path the GPS panel loads its minimap settings from.
        Resources.Register("Settings/Minimap", minimap);
        var panel = HudScreenTests.Child(HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor"), "GPS");
        var d = panel.AddComponent<HDES_PI_GPSPanel>();
        d.gpsRootPanel = panel.AddComponent<RectTransform>();
        d.gpsCamera = HudScreenTests.Child(panel, "Camera").AddComponent<Camera>();
        // The follow component is added by hand so the panel can hand it the vehicle to follow.
        d.gpsCamera.gameObject.AddComponent<minimap.JALTALORSmoothFollow>();
        d.playerIcon = HudScreenTests.Child(panel, "Icon").AddComponent<Image>();
        (d.zoomIn, d.zoomOut) = (HudScreenTests.Child(panel, "In").AddComponent<Button>(), HudScreenTests.Child(panel, "Out").AddComponent<Button>());
        d = Shown<HDES_PI_GPSPanel>(sim, "Instructor");
        // The target must be the remote vehicle's graphic transform, meaning the student's vehicle
        // as the instructor sees it.
        var vehicle = sim.Resolve<IVehicleService>().RemoteMotorVehicle.GraphicVehicle.transform;
        Assert.Same(vehicle, d.gpsCamera.GetComponent<minimap.JALTALORSmoothFollow>().Target);
        Assert.Equal(1 << 9, d.gpsCamera.cullingMask);
        // The expected sizes fit 4·25^t. The starting 20 is t = 0.5, and one zoom-out gives t =
        // 0.6, about 27.6.
        Assert.Equal(20f, d.gpsCamera.orthographicSize);

        d.zoomOut.onClick.Invoke();
        Assert.Equal(4f * Mathf.Pow(25f, 0.6f), d.gpsCamera.orthographicSize, 3);
        // Eight zoom-ins from t = 0.6 would go below zero, but the size stops at 4 (t = 0).
        for (int i = 0; i < 8; i++) d.zoomIn.onClick.Invoke();
        Assert.Equal(4f, d.gpsCamera.orthographicSize, 3);
        // A 90° yaw of the vehicle turns the icon to 270° about z, the opposite direction on
        // screen.
        vehicle.rotation = Quaternion.Euler(0, 90, 0);
        EngineHost.RunFrames(1);
        Assert.Equal(270f, d.playerIcon.transform.eulerAngles.z, 2);
    }

    [Fact]
    public void TheStudentsVehiclePanelsFillTheTabsAndTheFixedSlots()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var hud = ScriptableObject.CreateInstance<HUDVehicleData>();
        // Dash and Slope are marked for the dynamic telemetry tabs. Keypad is not, so it can only
        // appear in a fixed slot.
        foreach (var (type, name, dynamic) in new[] { (HUDVehicleData.PanelType.DASHBOARD, "Dash", true), (HUDVehicleData.PanelType.INCLINOMETER, "Slope", true), (HUDVehicleData.PanelType.KEYPAD_HW, "Keypad", false) })
        {
            hud.Add(type);
            var prefab = new GameObject(name);
            prefab.AddComponent<RectTransform>();
            EngineHost.MakeAsset(prefab);
            Resources.Register(name, prefab);
            (hud.Panels[type].Panel, hud.Panels[type].ShowInDynamicTelemetryPanel, hud.Panels[type].LocutionTitle) = (prefab, dynamic, name);
        }
        // The panels are read from the user vehicle's HUD data, so it must be set before the
        // screen is shown.
        sim.Resolve<IVehicleService>().StaticInfo.UserVehicle.hudData = hud;
        var panel = HudScreenTests.Child(HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>("Instructor"), "Panels");
        var d = panel.AddComponent<HDES_PI_HudVehicleDataPanels>();
        var tabs = HudScreenTests.Child(panel, "Tabs");
        // The tab and its Label child act as the template that each dynamic panel's tab is copied
        // from.
        d.DynamicToggle = HudScreenTests.Child(tabs, "Tab").AddComponent<Toggle>();
        HudScreenTests.Child(d.DynamicToggle.gameObject, "Label").AddComponent<Text>();
        // The container template starts hidden (alpha 0); copies for panels are placed next to it
        // under "Containers".
        d.DynamicPanel = HudScreenTests.Child(HudScreenTests.Child(panel, "Containers"), "Container");
        d.DynamicPanel.AddComponent<RectTransform>();
        d.DynamicPanel.AddComponent<CanvasGroup>().alpha = 0;
        // The keypad slot is filled from the vehicle's data. DASHBOARD2 has no entry in it, so its
        // slot stays empty.
        d.StaticPanels = new[] { new HDES_PI_HudVehicleDataPanels.PanelsToInstantiate { PanelType = HUDVehicleData.PanelType.KEYPAD_HW, CanvasGroup = HudScreenTests.Child(panel, "Fixed").AddComponent<CanvasGroup>() },
            new HDES_PI_HudVehicleDataPanels.PanelsToInstantiate { PanelType = HUDVehicleData.PanelType.DASHBOARD2, CanvasGroup = HudScreenTests.Child(panel, "Empty").AddComponent<CanvasGroup>() } };
        d = Shown<HDES_PI_HudVehicleDataPanels>(sim, "Instructor");

        // Skip(1) drops the template tab, leaving one tab per dynamic panel, labelled with its
        // locution title.
        var toggles = d.DynamicToggle.transform.parent.GetComponentsInChildren<Toggle>().Skip(1).ToArray();
        Assert.Equal(new[] { "Dash", "Slope" }, System.Array.ConvertAll(toggles, t => t.GetComponentInChildren<Text>().text));
        // Children 1 and 2 are the copies for Dash and Slope; child 0 is the template. Only the
        // first copy starts visible.
        var containers = new[] { 1, 2 }.Select(i => d.DynamicPanel.transform.parent.GetChild(i).GetComponent<CanvasGroup>()).ToArray();
        Assert.Equal(new[] { 1f, 0f }, System.Array.ConvertAll(containers, c => c.alpha));
        // The Slope panel's instance inside its container is scaled to 0.42.
        Assert.Equal(0.42f, containers[1].transform.GetChild(0).localScale.x, 3);
        // Selecting the second tab makes its container visible.
        toggles[1].isOn = true;
        Assert.Equal(1f, containers[1].alpha);
        // The fixed slot holds an instance of the Keypad prefab, named with Unity's "(Clone)"
        // suffix.
        Assert.Equal("Keypad(Clone)", d.StaticPanels[0].CanvasGroup.transform.GetChild(0).name);
        Assert.Equal(0, d.StaticPanels[1].CanvasGroup.transform.childCount);
    }

    /// <summary>
    /// Output service that drops every write, bound so the dashboard screen's dependencies resolve.
    /// </summary>
    private class Output : IOutputService
    {
        public void WriteValue(BabelSignal signal, float value) { }
        public void ChangeBabelModuleParameter(Babel.WIDGETS module, int value) { }
    }

    [Fact]
    public void TheDashboardScreenPlacesTheControlPanelsInTheGameViewAndShowsThemOnlyFromTheDrivingPivot()
    {
        // The dashboard screen product with position (5, 7) and scale 2 for the panels placed in
        // the game view.
        var sim = HudScreenTests.StartHud(("Product_Dashboard_screen", "1"), ("Configuration_HasDashboardScreen", "0"),
            ("Configuration_DashboardPosX", "5"), ("Configuration_DashboardPosY", "7"), ("Configuration_DashboardScale", "2"));
        sim.Container.Bind<IOutputService>().FromInstance(new Output());
        var hud = ScriptableObject.CreateInstance<HUDVehicleData>();
        // Both panel types are marked for the game screen at local position (1, 2, 3).
        foreach (var type in new[] { HUDVehicleData.PanelType.CONTROL_PANEL, HUDVehicleData.PanelType.DASHBOARD })
        {
            hud.Add(type);
            var prefab = new GameObject(type.ToString());
            prefab.AddComponent<CanvasGroup>();
            EngineHost.MakeAsset(prefab);
            (hud.Panels[type].Panel, hud.Panels[type].ShowInGameScreen, hud.Panels[type].LocalPosition) = (prefab, true, new Vector3(1, 2, 3));
        }
        var info = sim.Resolve<IVehicleService>().StaticInfo;
        info.UserVehicle.hudData = hud;
        // The vehicle's dashboard X offset of 0.5.
        info.MotorVehicle.SerializedSettings.DashboardSettings.OffsetPosX = 0.5f;
        HudScreenTests.ScreenPrefab<HSCR_VehicleDashboard>("Dashboard");

        var screen = Shown<HSCR_VehicleDashboard>(sim, "Dashboard").transform;
        // Only one panel is placed on the dashboard screen, although both types are marked for the
        // game screen.
        Assert.Equal(1, screen.childCount);
        var panel = screen.GetChild(0);
        // The expected x of 6.5 matches 5 + 1 + 0.5, the setting's x plus the panel's x plus the
        // vehicle offset. y is the setting's 7, z is the panel's own 3, and the scale of 2 applies
        // to x and y only.
        Assert.Equal((new Vector3(6.5f, 7, 3), new Vector3(2, 2, 1)), (panel.localPosition, panel.localScale));
        var cameras = sim.Resolve<IAWSCameraService>();
        // From an external pivot the panel is hidden (alpha 0); switching back to the driving
        // camera shows it again (alpha 1).
        cameras.SetCamera(TellaDor.Services.AWSCamera.PIVOT_TYPE.EXTERNAL);
        Assert.Equal(0f, panel.GetComponent<CanvasGroup>().alpha);
        cameras.SetDrivingCamera();
        Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);
    }

    /// <summary>Gives every image, text, slider, toggle, group, object and transform field of a panel its own child, and every nested panel an instance, as the prefab would.</summary>
    private static T Filled<T>(T target, GameObject parent)
    {
        // Only public instance fields declared on the type itself are filled; inherited fields
        // stay as they are. Field types other than GameObject, Transform, Component or a nested
        // non-array class, such as strings or arrays, are left untouched.
        foreach (var f in target.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
        {
            var type = f.FieldType;
            if (type == typeof(GameObject)) f.SetValue(target, HudScreenTests.Child(parent, f.Name));
            else if (type == typeof(Transform)) f.SetValue(target, HudScreenTests.Child(parent, f.Name).transform);
            else if (typeof(Component).IsAssignableFrom(type)) f.SetValue(target, HudScreenTests.Child(parent, f.Name).AddComponent(type));
            else if (type.IsClass && type.IsNested && !type.IsArray) f.SetValue(target, Filled(Activator.CreateInstance(type), HudScreenTests.Child(parent, f.Name)));
        }
        return target;
    }

    /// <summary>
    /// Puts a telemetry panel of type T on the replay screen prefab or the instructor's in-game
    /// prefab and fills all its fields. It lets the caller set flags before the screen is built,
    /// then returns the built copy.
    /// </summary>
    private static T Overview<T>(Simulation sim, string screen, Action<T> set) where T : AbstractHComponentDescriptor
    {
        var panel = HudScreenTests.Child(screen == "Replay" ? HudScreenTests.ScreenPrefab<HSCR_ReplayScreen>(screen) : HudScreenTests.ScreenPrefab<HSCR_InGamePIScreen>(screen), "Telemetry");
        set(Filled(panel.AddComponent<T>(), panel));
        return Shown<T>(sim, screen);
    }

    [Fact]
    public void TheInstructorsCarOverviewLightsUpFromTheStudentsTelemetryWithTheVehiclesGearsAndWheel()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var telemetry = new HudGraphTests.GlobalTelemetry { VehicleInfo = ScriptableObject.CreateInstance<HUDVehicleData>() };
        foreach (var (field, value) in new[] { ("_multiplier", 2), ("_steeringWheel", 540) })
            typeof(HUDVehicleData).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(telemetry.VehicleInfo, value);
        sim.Container.Bind<IGlobalTelemetryService>().FromInstance(telemetry);
        var d = Overview<HDES_PI_VehicleTelemetry>(sim, "Instructor", d => d.CarPanel.Available = true);
        var car = d.CarPanel;
        // In instructor mode the whole overview is fully visible.
        Assert.Equal(1f, d.RootCanvas.alpha);
        // The pickup panel was not made available, so the parent of its 2H indicator stays
        // inactive.
        Assert.False(d.PickupPanel.TwoH.transform.parent.gameObject.activeSelf);

        foreach (var (id, value) in new[] { (TelemetryId.GearShift, 3f), (TelemetryId.Indicators, 2f), (TelemetryId.HandBrake, 1f), (TelemetryId.Esp, 2f), (TelemetryId.SteerPosition, 0.5f), (TelemetryId.VelocityNormalized, 0.25f), (TelemetryId.Velocity, 12.5f) })
            telemetry.Values[id] = value;
        EngineHost.RunFrames(1);

        // A gear-shift value of 3 is displayed as "2".
        Assert.Equal("2", d.GearText.text);
        // Indicator value 2 lights only the right blinker.
        Assert.Equal((0f, 1f), (d.LeftBlinkerImage.canvasRenderer.GetAlpha(), d.RightBlinkerImage.canvasRenderer.GetAlpha()));
        // The hand brake lights the brake lamp. The belt lamp is lit and the warning lamp is dark,
        // though neither value was set.
        Assert.Equal((1f, 1f, 0f), (car.BasicIndicatorsImages.BrakeImage.canvasRenderer.GetAlpha(), car.BasicIndicatorsImages.BeltImage.canvasRenderer.GetAlpha(), car.BasicIndicatorsImages.WarningImage.canvasRenderer.GetAlpha()));
        // ESP value 2 shows the "running" image and hides the plain ESP one.
        Assert.Equal((0f, 1f), (car.OnboardTechnologiesImages.ESPImage.canvasRenderer.GetAlpha(), car.OnboardTechnologiesImages.ESPRunningImage.canvasRenderer.GetAlpha()));
        // A steering position of 0.5 on the 540 range gives 270, printed with two decimals and a
        // degree sign.
        Assert.Equal("270.00º", car.BasicSliders.DegreeRotationText.text);
        // The normalized speed drives the slider, while the raw speed is printed with two
        // decimals.
        Assert.Equal((0.25f, "12.50"), (car.BasicSliders.SpeedSlider.value, car.BasicSliders.SpeedValueText.text));
    }

    [Fact]
    public void InReplayWithoutItsTelemetryFileTheOverviewStaysDimmedAndReadsNothing()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Replay"));
        var telemetry = new HudGraphTests.GlobalTelemetry();
        // A gear value is present, so the check below shows it was not read.
        telemetry.Values[TelemetryId.GearShift] = 3;
        sim.Container.Bind<IGlobalTelemetryService>().FromInstance(telemetry);
        var d = Overview<HDES_PI_VehicleTelemetry>(sim, "Replay", d => d.CarPanel.Available = true);
        EngineHost.RunFrames(1);

        // Without the replay's telemetry file the overview is dimmed to half alpha and cannot be
        // interacted with.
        Assert.Equal((0.5f, false), (d.RootCanvas.alpha, d.RootCanvas.interactable));
        Assert.NotEqual("3", d.GearText.text);
    }

    [Fact]
    public void TheInstructorsWheelLoaderOverviewMovesTheBoomAndSplitsTheBucketAngleIntoRackBackAndDump()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var telemetry = new HudGraphTests.GlobalTelemetry();
        sim.Container.Bind<IGlobalTelemetryService>().FromInstance(telemetry);
        var d = Overview<HDES_PI_MachineryVehicleTelemetry>(sim, "Instructor", d =>
        {
            d.WheelLoaderPanel.Available = d.WheelLoaderPanel.wheelLoaderView.Available = true;
            var view = d.WheelLoaderPanel.wheelLoaderView;
            (view.BoomRotationMaxValue, view.rackBackAngle, view.maxDumpAngle) = (60f, 40f, 50f);
        });
        var loader = d.WheelLoaderPanel.wheelLoaderView;
        // The belt is off, and the rabbit/turtle switch is set.
        foreach (var (id, value) in new[] { (TelemetryId.Belt, 0f), (TelemetryId.RabbitTurtle, 1f), (TelemetryId.LoadLevel, 0.756f), (TelemetryId.CargoUnloaded, 12.34f), (TelemetryId.WLBoomPosition, 0.5f), (TelemetryId.WLBucketPosition, 0.6f) })
            telemetry.Values[id] = value;
        EngineHost.RunFrames(1);

        // These images use 255 as fully shown. The belt warning shows with the belt off, and the
        // rabbit shows while the turtle hides.
        Assert.Equal((255f, 0f, 255f), (d.BeltImage.canvasRenderer.GetAlpha(), d.TurtleModeImage.canvasRenderer.GetAlpha(), d.RabbitImage.canvasRenderer.GetAlpha()));
        // A load of 0.756 reads "75 %", cut to a whole number rather than rounded. 12.34 unloaded
        // reads "12.3 t".
        Assert.Equal(("75 %", "12.3 t"), (d.LoadValueText.text, d.UnloadValueText.text));
        // Boom position 0.5 × 60° range = 30° of rotation.
        Assert.Equal(30f, loader.BoomImage.rectTransform.localEulerAngles.z, 3);
        Assert.Equal("25º", loader.bucketAngleText.text);
        // Bucket position 0.6 reads 25º; moving it to 0.1 reads 20º.
        telemetry.Values[TelemetryId.WLBucketPosition] = 0.1f;
        EngineHost.RunFrames(1);
        Assert.Equal("20º", loader.bucketAngleText.text);
    }

    [Fact]
    public void TheInstructorsMachineryOverviewShowsTheFloatingDumpApartFromTheRotaryLight()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var telemetry = new HudGraphTests.GlobalTelemetry();
        sim.Container.Bind<IGlobalTelemetryService>().FromInstance(telemetry);
        var d = Overview<HDES_PI_MachineryVehicleTelemetry>(sim, "Instructor", d => { });
        // The rotary light is on while floating mode is off, so only the rotary light image shows.
        telemetry.Values[TelemetryId.RotaryLight] = 1;
        telemetry.Values[TelemetryId.FloatingMode] = 0;
        EngineHost.RunFrames(1);
        Assert.Equal((255f, 0f), (d.RotaryLightsImage.canvasRenderer.GetAlpha(), d.FloatingDumpImage.canvasRenderer.GetAlpha()));

        // Turning floating mode on shows the floating-dump image too.
        telemetry.Values[TelemetryId.FloatingMode] = 1;
        EngineHost.RunFrames(1);
        Assert.Equal(255f, d.FloatingDumpImage.canvasRenderer.GetAlpha());
    }
}
