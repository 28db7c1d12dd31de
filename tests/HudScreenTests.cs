// HUD screens built by the GUI service, their components, messages and progress;
// the program's own screens: loading, in-game, lift dashboard and instructor.
using System.Globalization;
using System.IO;
using System.Linq;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Patterns;
using TellaDor.Services.Telemetry;
using TellaDor.Services.TrainingManager;
using VehicleDynamics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudScreenTests
{
    /// <summary>The screens inject the global camera service; the camera area binds it.</summary>
    internal class Cameras : IGlobalCameraService
    {
        public string ServiceName => "Cameras";
        public bool IsServiceReady => true;
        public bool IsMultiDisplay => false;
        public int NumLogicScreens() => 1;
        public void GlobalInitialization() { }
        public event ServiceReady OnServiceReady { add { } remove { } }
        public event ServiceInitializationFailed OnServiceFailed { add { } remove { } }
    }

    internal static Simulation StartHud(params (string, string)[] settings)
    {
        var sim = Simulation.Start(settings);
        // The replacement is bound only when nothing else bound the camera service, so a real
        // binding is kept.
        if (!sim.Container.HasBinding<IGlobalCameraService>()) sim.Container.Bind<IGlobalCameraService>().FromInstance(new Cameras());
        return sim;
    }

    internal static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // worldPositionStays is false, so the child keeps its local position and scale under the
        // parent.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>A screen prefab of the given screen type, registered under its name.</summary>
    internal static GameObject ScreenPrefab<T>(string name) where T : Component
    {
        var screen = new GameObject(name);
        screen.AddComponent<T>();
        // Registered under the same name that ChangeScreen is given later.
        EngineHost.MakeAsset(screen);
        Resources.Register(name, screen);
        return screen;
    }

    internal static HDES_IG_IndicationsPanel IndicationsPanel(GameObject screen)
    {
        var panel = Child(screen, "Indications");
        var descriptor = panel.AddComponent<HDES_IG_IndicationsPanel>();
        // The indication body is the panel's own CanvasGroup, so hiding the body fades the whole
        // panel.
        descriptor.indicationBody = panel.AddComponent<CanvasGroup>();
        descriptor.indicationText = Child(panel, "Text").AddComponent<Text>();
        descriptor.indicationImage = Child(panel, "Icon").AddComponent<Image>();
        return descriptor;
    }

    private static Simulation StartInLabelsLanguage()
    {
        // The engine host is reset first, so the language setting applies to a fresh start.
        EngineHost.Reset();
        // The language is given as the labels data folder's path relative to the localization
        // folder.
        var language = Path.GetRelativePath(Application.dataPath + "/configuration/localization", Simulation.Data("localization/labels"));
        return StartHud(("Configuration_Language", language));
    }

    /// <summary>The program's screen of that name, as the GUI service created it.</summary>
    internal static GameObject Screen(Simulation sim, string name) => sim.Resolve<IGUIService>().GetUIRoot().transform.Find(name).gameObject;

    /// <summary>
    /// Read from the concrete GUI service, which exposes the name of the screen last switched to.
    /// </summary>
    private static string CurrentScreen(Simulation sim) => sim.Resolve<PseudoSimescarGUIService>().CurrentScreenName;

    [Fact]
    public void ChangingScreenBuildsTheComponentsOfItsDescriptors()
    {
        var sim = StartHud();
        var prefab = ScreenPrefab<HSCR_Empty>("TestScreen");
        // Alpha is set to 1 on the prefab, but the built component is expected to start hidden at
        // 0.
        IndicationsPanel(prefab).indicationBody.alpha = 1;
        // This screen has no handler for the replay descriptor, so building it only logs a message
        // naming the descriptor.
        Child(prefab, "Replay").AddComponent<HDES_Replay>();
        var gui = sim.Resolve<IGUIService>();

        gui.ChangeScreen("TestScreen");
        EngineHost.RunFrames(1);

        var screen = gui.GetUIRoot().GetComponentInChildren<HSCR_Empty>();
        var panel = screen.GetComponentInChildren<HCOM_IG_IndicationsPanel>();
        Assert.NotNull(panel);
        Assert.Equal(0, panel.GetComponent<CanvasGroup>().alpha);
        Assert.Contains("Handler doesn't exists for descriptor [TellaDor.HUD.HDES_Replay]", sim.Log);
        Assert.Equal("TestScreen", CurrentScreen(sim));
    }

    [Fact]
    public void AComponentRegisteredWithItsScreenIsHiddenAndShownByItsId()
    {
        var sim = StartHud();
        IndicationsPanel(ScreenPrefab<HSCR_Empty>("TestScreen"));
        var gui = sim.Resolve<IGUIService>();
        gui.ChangeScreen("TestScreen");
        var screen = gui.GetUIRoot().GetComponentInChildren<HSCR_Empty>();
        var panel = screen.GetComponentInChildren<HCOM_IG_IndicationsPanel>();

        // The panel is registered under its ComponentID, which the screen then uses to hide and
        // show its GameObject.
        screen.RegisterComponent(panel);
        screen.HideComponent(panel.ComponentID);
        Assert.False(panel.gameObject.activeSelf);
        screen.ShowComponent(panel.ComponentID);
        Assert.True(panel.gameObject.activeSelf);
    }

    [Fact]
    public void WhileTheSceneLoadsTheLoadingScreenShowsItsProgressThenTheInGameScreenFollows()
    {
        var sim = StartHud();

        // After start-up the loading screen is inactive, with its bar full and its label starting
        // with "Initializing ".
        var loading = Screen(sim, global::StartHud.LoadingScreen).GetComponent<HSCR_LoadingSimulatorScreen>();
        Assert.False(loading.gameObject.activeSelf);
        Assert.Equal(1f, loading.progressBar.size);
        Assert.StartsWith("Initializing ", loading.labelInformation.text);
        Assert.Equal(global::StartHud.InGameScreen, CurrentScreen(sim));
        // The log shows the loading screen was opened before the in-game screen.
        Assert.True(sim.Log.IndexOf("[GUI] Screen " + global::StartHud.LoadingScreen) < sim.Log.IndexOf("[GUI] Screen " + global::StartHud.InGameScreen));
    }

    /// <summary>The exercise's clock started again as for an exercise of that many seconds.</summary>
    private static ExerciseTimeManager LimitExercise(Simulation sim, int seconds)
    {
        // Changing the template alone is not enough; the clock is initialised again to pick up the
        // new length.
        var exercise = sim.Resolve<IContextService>().CurrentExerciseConfiguration;
        exercise.ExerciseTemplate.ExerciseTime = seconds;
        var clock = sim.Resolve<ExerciseTimeManager>();
        clock.InitializeInScene(exercise);
        return clock;
    }

    private static float Seconds(string timer)
    {
        // Rich-text tags such as mspace are removed before parsing the timer as mm:ss.
        var shown = System.TimeSpan.ParseExact(System.Text.RegularExpressions.Regex.Replace(timer, "<[^>]*>", ""), @"mm\:ss", CultureInfo.InvariantCulture);
        return (float)shown.TotalSeconds;
    }

    [Fact]
    public void WhenTheExercisesTimeRunsOutTheResultsScreenShowsItsVehicleSceneTimeAndErrorCounts()
    {
        var sim = StartHud(("Configuration_Exercise", "RainyDusk"));
        // Three frames pass before the limit so the exercise is running; a 1 s limit then expires
        // within 60 frames.
        EngineHost.RunFrames(3);
        LimitExercise(sim, 1);
        EngineHost.RunFrames(60);

        Assert.Equal(global::StartHud.ResultsScreen, CurrentScreen(sim));
        var results = Screen(sim, global::StartHud.ResultsScreen).GetComponentInChildren<HDES_ResultsParamDescription>();
        // The results screen reads CAR, CIRCUIT and 30 MIN.
        Assert.Equal(("CAR", "CIRCUIT", "30 MIN"), (results.DescriptionRowHeaderLabel.text, results.DescriptionsRowSceneText.text, results.DescriptionsRowExerciseTimeText.text));
        // No security or efficiency errors are counted.
        Assert.Equal(("x0", "x0"), (results.SecurityErrorText.text, results.EfficiencyErrorText.text));
    }

    [Fact]
    public void TheInGameScreenShowsTheCarsSpeedGearAndLampsTheSpeedingFaultAndTheTimeLeft()
    {
        var sim = StartHud();
        var clock = LimitExercise(sim, 60);
        var bus = sim.Resolve<IDataBusService>();
        var screen = Screen(sim, global::StartHud.InGameScreen);
        var dashboard = screen.GetComponentInChildren<HDES_IG_BasicDashboard>();
        var lights = screen.GetComponentInChildren<HDES_TP_Lights>();
        // The basic dashboard sits inside an instance of the road-vehicle dashboard prefab.
        Assert.Equal("RoadVehicleDashboard(Clone)", dashboard.transform.parent.name);

        sim.StartDriving();
        // The beam lights are on when driving starts.
        Assert.True(lights.BeamLights.enabled);
        // Holds this input axis fully for 300 frames, long enough to pass the speed limit once.
        Rewired.ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(300);

        // Speed is printed as a three-digit integer inside an mspace tag; the gear is printed
        // inside its own mspace tag.
        Assert.Equal($"<mspace=0.47em>{(int)bus.Read<float>(DataBusKey.Velocity):000}</mspace>", dashboard.velocity.ValueText.text);
        Assert.Equal($"<mspace=0.45em>{bus.Read<int>(DataBusKey.Gear)}</mspace>", dashboard.littleGear.Gear.text);
        Assert.False(lights.BeamLights.enabled);
        var bar = screen.GetComponentInChildren<HDES_IG_InfractionsBar>();
        Assert.Equal("x1", bar.counterInfraction.text);
        // The single speeding fault lights the first infraction bar and shows its message key.
        Assert.Equal(1f, bar.infractionBars[0].canvasRenderer.GetAlpha());
        Assert.Equal("Infraction_SpeedLimit", screen.GetComponentInChildren<HDES_IG_MessagePanelPrefab>().message.text);
        // The timer text agrees with the clock to within a second, and 300 frames take 5 to 10 s
        // off the 60 s limit.
        Assert.InRange(Seconds(screen.GetComponentInChildren<HDES_IG_Timer>().TimerText.text), clock.GetTime() - 1f, clock.GetTime() + 1f);
        Assert.InRange(clock.GetTime(), 50f, 55f);
    }

    [Fact]
    public void WhenTheExerciseTimeRunsOutTheExerciseIsCompletedAndTheTimerStopsAtZero()
    {
        var sim = StartHud();
        LimitExercise(sim, 2);
        var timer = Screen(sim, global::StartHud.InGameScreen).GetComponentInChildren<HDES_IG_Timer>();

        // 250 frames exceed the 2 s limit, so the timer must stop at 00:00 instead of going
        // negative.
        EngineHost.RunFrames(250);

        Assert.Contains("Exercise time over (2 s)", sim.Log);
        Assert.Equal("<mspace=0.35em>00:00</mspace>", timer.TimerText.text);
    }

    /// <summary>The training manager of the exercise scene, with the count of each goal's objective.</summary>
    private class Objectives : ITrainingManagerSceneService
    {
        /// <summary>
        /// Its value starts at 1 of 3 and is changed later in the test.
        /// </summary>
        public readonly MojoSharp.Context.Objective Park = new MojoSharp.Context.Objective("goal_park", 3) { CurrentValue = 1 };
        public string ServiceName => "TM";
        public bool IsServiceReady => true;
        public event ServiceReady OnServiceReady { add { } remove { } }
        public event ServiceInitializationFailed OnServiceFailed { add { } remove { } }
        public event System.Action OnExerciseEnded { add { } remove { } }
        public string ParsingErrors { get; set; }
        public void InitializeInScene(TellaDor.Configuration.IExerciseConfiguration exercise) { }
        public void OnExerciseEndInScene() { }
        public void FinalizeInScene() { }
        public T GetStep<T>() where T : BaseTrainingManagerStep => null;
        public void EndExercise() { }
        /// <summary>
        /// Every goal maps to the same Park objective.
        /// </summary>
        public MojoSharp.Context.Objective GetObjective(TrainingManager.TMGoal goal) => Park;
    }

    [Fact]
    public void AnExerciseWithGoalsShowsThemWithTheirCountsOnTheInGameScreen()
    {
        var objectives = new Objectives();
        // Runs while the simulation's container is built, so the goal and the training manager
        // exist when the in-game screen is created.
        Zenject.SceneContext.ExtraBindingsInstallMethod = container =>
        {
            container.Bind<ITrainingManagerSceneService>().FromInstance(objectives);
            container.Resolve<IContextService>().CurrentExerciseConfiguration.TrainingManagerExercise.AddGoal(new TrainingManager.TMGoal("goal_park", 3));
        };
        var sim = StartHud();

        var goals = Screen(sim, global::StartHud.InGameScreen).GetComponentInChildren<HDES_IG_GoalsPanel>();
        Assert.Equal(("goal_park", "1/3"), (goals.goals[0].goalName.text, goals.goals[0].goalValue.text));
        // Goal slots beyond the exercise's single goal stay hidden.
        Assert.False(goals.goals[1].gameObject.activeSelf);
        // The panel re-reads the objective every frame, so the count follows within one frame.
        objectives.Park.CurrentValue = 2;
        EngineHost.RunFrames(1);
        Assert.Equal("2/3", goals.goals[0].goalValue.text);
    }

    [Fact]
    public void AMessageGoesToTheCurrentScreensIndicationPanelAndHidesLater()
    {
        var sim = StartInLabelsLanguage();
        var gui = sim.Resolve<IGUIService>();

        // The key is translated from the labels language, and the message lasts 1 s, so 60 frames
        // are enough to hide it.
        gui.ShowMessage(new IndicationMessageData("menu_start", "", null, 1f));

        var body = Screen(sim, global::StartHud.InGameScreen).GetComponentInChildren<HDES_IG_IndicationsPanel>();
        Assert.Equal("Empezar ejercicio", body.indicationText.text);
        Assert.Equal(1, body.indicationBody.alpha);
        EngineHost.RunFrames(60);
        Assert.Equal(0, body.indicationBody.alpha);
    }

    [Fact]
    public void AnAutoClosingPopupHidesTheScreenUntilItClosesByItself()
    {
        var sim = StartHud();
        var gui = sim.Resolve<PseudoSimescarGUIService>();
        var screen = Screen(sim, global::StartHud.InGameScreen);
        var data = ScriptableObject.CreateInstance<PopUpData>();
        data.message = "Locution_1572";
        data.autoClose = true;
        data.closeAt = 1f;
        // The popup hides the current screen while it is open and closes itself after 1 s.
        data.hideScreenOnShow = true;
        var signals = new System.Collections.Generic.List<string>();

        // The callback records every signal it receives, so an empty list shows that no signal
        // reached it.
        gui.ShowPopup(data, PseudoSimescarGUIService.POPUP_DEFAULT_SMALL, s => { signals.Add(s); return true; }, POPUP_CLOSE_MODE.LAST);
        Assert.False(screen.activeSelf);
        EngineHost.RunFrames(55);

        Assert.True(screen.activeSelf);
        // Once it closes by itself, the screen returns and no popup stays current. A later OK
        // therefore reaches no callback.
        Assert.Null(gui.LastPopup);
        gui.EvaluatePopupSignal("OK");
        Assert.Empty(signals);
    }

    [Theory]
    [InlineData(global::StartHud.Family.Machinery, typeof(HCOM_MachineryFailuresHandler))]
    [InlineData(global::StartHud.Family.Forklift, typeof(LPGearHandler))]
    public void AMachineOrForkliftGetsItsFamilysPanelsOnTheInGameScreen(global::StartHud.Family family, System.Type panel)
    {
        Zenject.SceneContext.ExtraBindingsInstallMethod = container =>
            Resources.Load<VehicleDatabase.DataModel.DataModelManager>("VehicleDatabase").userData.userVehicles[0].hudData = global::StartHud.HudData(family);
        var sim = StartHud();

        // The family's dashboard is an instance named after the family.
        var dashboard = Screen(sim, global::StartHud.InGameScreen).transform.Find(family + "Dashboard(Clone)");
        Assert.NotNull(dashboard.GetComponentInChildren(panel));
        // Every descriptor of these panels has a handler.
        Assert.DoesNotContain(sim.Log, l => l.StartsWith("Handler doesn't exists"));
    }

    [Fact]
    public void ALiftProductShowsTheLiftDashboardWithTheCarsPanelHungFromItsPivot()
    {
        var sim = StartHud(("Product_Key", "Lift"));
        sim.StartDriving();
        Rewired.ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(50);

        Assert.Equal(global::StartHud.LiftDashboard, CurrentScreen(sim));
        var dashboard = Screen(sim, global::StartHud.LiftDashboard).GetComponentInChildren<HDES_IG_BasicDashboard>();
        var speed = (int)sim.Resolve<IDataBusService>().Read<float>(DataBusKey.Velocity);
        Assert.True(speed > 0);
        Assert.Equal($"<mspace=0.47em>{speed:000}</mspace>", dashboard.velocity.ValueText.text);
        // The dashboard's VR pivot hangs from the main vehicle's own transform, so it moves with
        // the car.
        Assert.Same(sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleTransform.Transform, GameObject.Find("DashboardPivotVR(Clone)").transform.parent);
    }

    [Fact]
    public void TheInstructorScreenShowsTheStudentsVehicleAndDashboardOnceTheStationIsReady()
    {
        var sim = StartHud(("Configuration_SimulatorMode", "Instructor"));
        // The instructor stays on the loading screen until the station is ready.
        Assert.Equal(global::StartHud.LoadingScreen, CurrentScreen(sim));
        // What the two stations' joining gives: the student's telemetry and the trainee's camera pivots.
        var telemetry = new HudInstructorTests.Telemetry();
        telemetry.Values[TelemetryId.Velocity] = 42.4f;
        telemetry.Values[TelemetryId.IgnitionKey] = 0;
        telemetry.Values[TelemetryId.MotorStatus] = 1;
        telemetry.Values[TelemetryId.GearShift] = 3;
        sim.Container.Rebind<ITelemetryService>().FromInstance(telemetry);
        // Marking the external cameras as registered is what lets the instructor screen open
        // within two frames.
        Machines.Set(sim.Resolve<TellaDor.Services.IAWSPIPOCameraService>(), "externalCamerasRegistered", true);
        EngineHost.RunFrames(2);

        Assert.Equal(global::StartHud.InstructorScreen, CurrentScreen(sim));
        var screen = Screen(sim, global::StartHud.InstructorScreen);
        Assert.Equal("CAR", screen.GetComponentInChildren<HDES_PI_GeneralPanel>().Title.text);
        // Speed 42.4 prints as "42"; gear value 3 prints as "3" here.
        Assert.Equal("42", screen.GetComponentInChildren<HDES_GP_SpeedNumbers>().speedNumbers.text);
        Assert.Equal("3", screen.GetComponentInChildren<HDES_PI_GearText>().GearText.text);
        Assert.NotNull(screen.GetComponentInChildren<HCOM_PI_InfractionsTable>());
    }

    [Fact]
    public void TheInstructorScreensEventPanelsOfferTheVehiclesBreakdownsAndItsCameraButtonsSwitchTheCameras()
    {
        var sim = StartHud(("Configuration_SimulatorMode", "Instructor"));
        var cameras = sim.Resolve<IAWSPIPOCameraService>();
        Machines.Set(cameras, "externalCamerasRegistered", true);
        EngineHost.RunFrames(2);
        var screen = Screen(sim, global::StartHud.InstructorScreen);
        void Click(string name) => GameObject.Find(name).GetComponent<HCOM_PI_CameraButton>().OnPointerClick(null);

        Assert.NotNull(screen.GetComponentInChildren<HCOM_PI_Environment>());
        // The event panel offers the vehicle's puncture and engine-failure breakdowns but no brake
        // failure.
        Assert.True(GameObject.Find("Puncture").activeInHierarchy && GameObject.Find("EngineFailure").activeInHierarchy);
        Assert.Null(GameObject.Find("BrakeFailure"));
        Click("FreeCameraPI");
        Assert.Equal(CAMERA_BEHAVIOUR.FREE, cameras.PILogicCamera.CurrentBehaviour.Behaviour);
        // The instructor camera for PO uses the rear pivot, and choosing it turns clone mode off.
        Click("InstructorCameraPO");
        Assert.Equal("RearPivot", cameras.POLogicCamera.CurrentBehaviour.Pivot.Id);
        Assert.False(((Toggle)GameObject.Find("CloneCamera").GetComponent<Selectable>()).isOn);
        Click("DrivingCameraPI");
        Assert.Equal(CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, cameras.PILogicCamera.CurrentBehaviour.Behaviour);
    }

    [Fact]
    public void AScenarioTheParameterDatabaseLacksStillBuildsTheInstructorsTrafficEvents()
    {
        var sim = StartHud(("Configuration_SimulatorMode", "Instructor"), ("Product_EnableEntitiesCrossing", "true"));
        ((ContextService)sim.Resolve<IContextService>()).ValidateParameters(new System.Collections.Generic.Dictionary<string, string> { ["SCENARIO"] = "Nowhere" });
        Machines.Set(sim.Resolve<IAWSPIPOCameraService>(), "externalCamerasRegistered", true);
        EngineHost.RunFrames(2);

        Assert.NotNull(GameObject.Find("TrafficEvents"));
        Assert.Null(GameObject.Find("Train"));
    }
    [Fact]
    public void TheTraineesPivotsMessageGivesTheInstructorsStudentCameraTheTraineesPivot()
    {
        var sim = StartHud(("Configuration_SimulatorMode", "Instructor"));
        var cameras = sim.Resolve<IAWSPIPOCameraService>();
        // The instructor's copy of the trainee's pivots takes the id the trainee's server gave them.
        var trainees = GameObject.Find("TraineeExternalCameraPivots").GetComponent<UnityEngine.Networking.NetworkIdentity>();
        // The pivots object gets this network id through NetworkIdentity's non-public Adopt
        // method.
        typeof(UnityEngine.Networking.NetworkIdentity).GetMethod("Adopt", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(trainees, new object[] { new UnityEngine.Networking.NetworkInstanceId(90) });

        // The message carries the pivots' id and is looped back as if received.
        NetworkMessageTests.Loopback<TellaDor.Services.Network.Messages.NetIdentityNetMessage>(sim, NetMessageType.VEHICLE_CAMERA_PIVOTS,
            new TellaDor.Services.Network.Messages.NetIdentityNetMessage(trainees.netId));
        EngineHost.RunFrames(2);
        GameObject.Find("StudentCameraPI").GetComponent<HCOM_PI_CameraButton>().OnPointerClick(null);

        Assert.True(cameras.IsServiceReady);
        // After the message the service is ready, and the student camera's pivot is a child of the
        // trainee's pivots.
        Assert.Same(trainees.transform, cameras.PILogicCamera.CurrentBehaviour.Pivot.transform.parent);
    }

    [Fact]
    public void TheCameraPanelsMinimapToggleShowsAndHidesTheMinimapFollowingTheStudentsVehicle()
    {
        var sim = StartHud(("Configuration_SimulatorMode", "Instructor"));
        Machines.Set(sim.Resolve<IAWSPIPOCameraService>(), "externalCamerasRegistered", true);
        EngineHost.RunFrames(2);
        var map = Object.FindObjectOfType<minimap.LogicMinimap>();
        var panel = Screen(sim, global::StartHud.InstructorScreen).GetComponentInChildren<HDES_IG_MinimapPanel>().GetComponent<CanvasGroup>();
        var toggle = (Toggle)GameObject.Find("Minimap").GetComponent<Selectable>();
        // The minimap is placed at (0, 20, 1000) with two children under its UI root, and its
        // panel starts hidden.
        Assert.Equal(new Vector3(0f, 20f, 1000f), map.transform.position);
        Assert.Equal(2, map.MMUIRoot.childCount);
        Assert.Equal(0f, panel.alpha);

        toggle.isOn = true;
        Assert.Equal(1f, panel.alpha);
        toggle.isOn = false;
        Assert.Equal(0f, panel.alpha);
        // Turning the toggle off hides the panel and deactivates the minimap itself.
        Assert.False(map.gameObject.activeInHierarchy);
    }
}
