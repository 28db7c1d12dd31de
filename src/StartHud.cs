using System;
using System.Reflection;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TellaDor.Services.TrainingManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The HUD's part of the start, built in code: the screen prefabs the stations show, registered
/// with Resources under the names the GUI service loads them by, each holding the descriptors
/// that configuration/hud/DescriptorsToHandler.xml maps; the vehicles' HUD data with their
/// panel prefabs, registered by prefab name; and the scene installer that binds the scene's
/// HUD services (the trainee station's telemetry, the exercise clock) and shows the screens as
/// the flow goes: the loading screen with the orchestrator's progress while the scene loads,
/// then the in-game screen on the trainee station (the lift dashboard for a lift product), or
/// the instructor screen on the instructor station.
/// </summary>
public static partial class StartHud
{
    public const string LoadingScreen = "LoadingSimulatorScreen";
    public const string InGameScreen = "InGameScreen";
    public const string LiftDashboard = "LiftDashboard";
    public const string InstructorScreen = "InstructorScreen";
    public const string ResultsScreen = "ResultsScreen";

    /// <summary>
    /// The vehicle families whose panels differ.
    /// </summary>
    public enum Family
    {
        RoadVehicle,
        Machinery,
        Forklift
    }

    public static MonoInstaller AddHudInstaller(GameObject scene)
    {
        return scene.AddComponent<HudSceneInstaller>();
    }

    public class HudSceneInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            RegisterScreens();
            // The telemetry is the station's user vehicle's data bus: on the instructor's station
            // its copy of the trainee's vehicle, as no message of the tree carries the trainee's
            // telemetry; in a replay, the replayed bus.
            Container.BindInterfacesAndSelfTo<TelemetryService>().AsSingle();
            Container.BindInterfacesAndSelfTo<ExerciseTimeManager>().AsSingle();
            Container.Bind<Screens>().AsSingle().NonLazy();
            if (SimMode.IsInstructorMode()) Container.BindInterfacesAndSelfTo<MiniMapService>().FromComponentInNewPrefab(MinimapServicePrefab()).AsSingle();
        }
    }

    /// <summary>
    /// Shows the loading screen as soon as the orchestrator starts the load and the station's
    /// screen once the load is complete.
    /// </summary>
    public class Screens
    {
        private IGUIService gui;
        private DiContainer container;

        [Inject]
        private void Construct(IOrchestrator orchestrator, IGUIService guiService, GlobalOrchestratorFromList globalOrchestrator, DiContainer sceneContainer, ExerciseTimeManager clock)
        {
            gui = guiService;
            container = sceneContainer;
            // On the trainee station a limited exercise whose time runs out goes on to its results.
            clock.OnExerciseCompleted += () => { if (!SimMode.IsInstructorMode() && !SimMode.IsReplayMode()) gui.ChangeScreen(ResultsScreen); };
            orchestrator.OnLoadStart += () =>
            {
                var data = ScriptableObject.CreateInstance<GlobalOrchestratorScreenData>();
                data.GlobalOrchestrator = globalOrchestrator;
                gui.ChangeScreen(LoadingScreen, data);
            };
            // The station's screen comes once the load is complete, after the scene's own
            // load-complete listeners (which subscribe as the scene initializes, before Ready):
            // the training manager's exercise has started, so its goals exist.
            orchestrator.Ready += _ => orchestrator.OnLoadComplete += ShowStationScreen;
        }

        private void ShowStationScreen()
        {
            if (SimMode.IsInstructorMode())
            {
                gui.ChangeScreen(InstructorScreen);
                // The instructor screen's minimap panel configures the minimap.
                container.Resolve<MiniMapService>().SetMinimapConfig(gui.GetUIRoot().GetComponentInChildren<HDES_IG_MinimapPanel>(true));
            }
            else if (SimMode.IsReplayMode()) return;
            else if (JALTALORMonoInstaller.Configuration.GetValue("Product_Key") == "Lift") gui.ChangeScreen(LiftDashboard);
            else
            {
                RegisterInGameScreen(container.HasBinding<ITrainingManagerSceneService>());
                gui.ChangeScreen(InGameScreen);
            }
        }
    }

    private static void RegisterScreens()
    {
        var loading = NewScreen<HSCR_LoadingSimulatorScreen>(LoadingScreen);
        var loadingScreen = loading.GetComponent<HSCR_LoadingSimulatorScreen>();
        loadingScreen.progressBar = Child(loading, "Progress").AddComponent<Scrollbar>();
        loadingScreen.progressBar.size = 0f;
        loadingScreen.labelInformation = Label(loading, "Information");
        NewScreen<HSCR_LiftDashboard>(LiftDashboard);
        AddMinimapPanel(NewScreen<HSCR_InstructorScreen>(InstructorScreen));
        RegisterResultsScreen();
    }

    /// <summary>
    /// The results screen: the exercise's vehicle, scene and session time, its security and
    /// efficiency error counts, and the highlighted result's title, text and icons.
    /// </summary>
    private static void RegisterResultsScreen()
    {
        var screen = NewScreen<HSCR_ResultsScreen>(ResultsScreen);
        var description = Child(screen, "ParamDescription").AddComponent<HDES_ResultsParamDescription>();
        var root = description.gameObject;
        description.DescriptionRoot = root;
        description.DescriptionRowHeaderLabel = Label(root, "Vehicle");
        description.DescriptionsRowSceneText = Label(root, "Scene");
        description.DescriptionsRowExerciseTimeText = Label(root, "SessionTime");
        description.ParamTitle = Label(root, "Title");
        description.ParamDescription = Label(root, "Description");
        description.ParamSprite = Lamp(root, "Icon");
        description.ParamMiniSprite = Lamp(root, "MiniIcon");
        description.SecurityErrorImage = Lamp(root, "SecurityIcon");
        description.SecurityErrorText = Label(root, "SecurityErrors");
        description.EfficiencyErrorImage = Lamp(root, "EfficiencyIcon");
        description.EfficiencyErrorText = Label(root, "EfficiencyErrors");
    }

    /// <summary>
    /// The in-game screen: indications, infraction messages and bar, exercise timer, licence
    /// points and slope; and the goals, where the scene has the training manager's scene
    /// service whose objectives they show. The vehicle's own panels come from its HUD data.
    /// </summary>
    private static void RegisterInGameScreen(bool goals)
    {
        var screen = NewScreen<HSCR_InGameScreen>(InGameScreen);

        var indications = Child(screen, "Indications").AddComponent<HDES_IG_IndicationsPanel>();
        indications.indicationBody = indications.gameObject.AddComponent<CanvasGroup>();
        indications.indicationText = Label(indications.gameObject, "Text");
        indications.indicationImage = Lamp(indications.gameObject, "Icon");

        var messages = Child(screen, "Messages").AddComponent<HDES_IG_MessagePanel>();
        messages.verticalLayout = Child(messages.gameObject, "Layout").AddComponent<VerticalLayoutGroup>();
        var row = new GameObject("Message");
        row.AddComponent<CanvasGroup>();
        var rowDescriptor = row.AddComponent<HDES_IG_MessagePanelPrefab>();
        rowDescriptor.message = Label(row, "Text");
        rowDescriptor.icon = Lamp(row, "Icon");
        EngineHost.MakeAsset(row);
        messages.messagePanelPrefab = row;

        var infractions = Child(screen, "Infractions").AddComponent<HDES_IG_InfractionsBar>();
        infractions.InfractionPanel = infractions.gameObject;
        infractions.infractionBars = Lamps(infractions.gameObject, "Security", 4);
        infractions.errorBars = Lamps(infractions.gameObject, "Efficiency", 4);
        infractions.counterInfraction = Label(infractions.gameObject, "SecurityCount");
        infractions.counterError = Label(infractions.gameObject, "EfficiencyCount");

        var timer = Child(screen, "Timer").AddComponent<HDES_IG_Timer>();
        timer.TimerText = Tmp(timer.gameObject, "Time");

        var licence = Child(screen, "Licence").AddComponent<HDES_IG_DriverLicensePanel>();
        licence.licensePoints = Tmp(licence.gameObject, "Points");
        licence.bars = new System.Collections.Generic.List<GameObject>();
        for (int i = 1; i <= 4; i++) licence.bars.Add(Child(licence.gameObject, "Bar" + i));

        var slope = Child(screen, "Slope").AddComponent<HDES_IG_SlopePanel>();
        slope.SlopeSign = Child(slope.gameObject, "Sign");
        slope.SlopeSign.AddComponent<RectTransform>();
        slope.INFSlope = Child(slope.gameObject, "Grade");
        slope.INFSlope.AddComponent<RectTransform>();
        slope.INFSlope.AddComponent<Text>();

        if (!goals) return;
        var goalsPanel = Child(screen, "Goals").AddComponent<HDES_IG_GoalsPanel>();
        goalsPanel.panel = goalsPanel.gameObject;
        goalsPanel.goalsBody = goalsPanel.gameObject.AddComponent<GridLayoutGroup>();
        goalsPanel.goals = new GoalElement[10];
        for (int i = 0; i < goalsPanel.goals.Length; i++)
        {
            var goal = Child(goalsPanel.gameObject, "Goal" + (i + 1)).AddComponent<GoalElement>();
            goal.goalName = Tmp(goal.gameObject, "Name");
            goal.goalValue = Tmp(goal.gameObject, "Value");
            goalsPanel.goals[i] = goal;
        }
    }

    /// <summary>
    /// The HUD data of a vehicle of the family, its panel prefabs registered by name: the
    /// dashboard (DASHBOARD) shown on the in-game screen and the lift dashboard (speed, rpm,
    /// gear, lamps and fuel of a road vehicle; the machine's or the forklift's own lamps and
    /// gauges), the student's dashboard as the instructor's panel shows it (DASHBOARD2), the
    /// pivot the lift dashboard hangs from, and the instructor's panel (title, infractions and
    /// that dashboard).
    /// </summary>
    public static HUDVehicleData HudData(Family family)
    {
        var hud = ScriptableObject.CreateInstance<HUDVehicleData>();
        hud.name = family + "HudData";
        StartScene.Serialize(hud, "_multiplier", 1);
        hud.Add(HUDVehicleData.PanelType.DASHBOARD);
        var dashboard = hud.Panels[HUDVehicleData.PanelType.DASHBOARD];
        dashboard.Panel = family == Family.RoadVehicle ? RoadDashboard() : family == Family.Machinery ? MachineryDashboard() : ForkliftDashboard();
        dashboard.ShowInGameScreen = true;
        dashboard.LocutionTitle = "Dashboard";
        hud.Add(HUDVehicleData.PanelType.DASHBOARD2);
        hud.Panels[HUDVehicleData.PanelType.DASHBOARD2].Panel = InstructorDashboard(family);
        StartScene.Serialize(hud, "_pivotDashboardVR", Panel("DashboardPivotVR"));
        StartScene.Serialize(hud, "_instructorEventsPanel", InstructorPanel(family));
        return hud;
    }

    private static GameObject RoadDashboard()
    {
        var panel = Panel("RoadVehicleDashboard");
        var basic = Child(panel, "Basic").AddComponent<HDES_IG_BasicDashboard>();
        basic.velocity = Units(basic.gameObject, "Speed");
        basic.rpm = Units(basic.gameObject, "Rpm");
        basic.gears = Gear(basic.gameObject, "Automatic");
        basic.littleGear = Gear(basic.gameObject, "Gear");
        var lights = Child(panel, "Lights").AddComponent<HDES_TP_Lights>();
        lights.BeamLights = Lamp(lights.gameObject, "Beam");
        lights.FullBeamLights = Lamp(lights.gameObject, "FullBeam");
        lights.PositionLights = Lamp(lights.gameObject, "Position");
        lights.LeftBlinker = Lamp(lights.gameObject, "Left");
        lights.RightBlinker = Lamp(lights.gameObject, "Right");
        lights.Warning = Lamp(lights.gameObject, "Warning");
        var brake = Child(panel, "Handbrake").AddComponent<HDES_BeltHandbrakePreheating>();
        brake.Belt = Lamp(brake.gameObject, "Belt");
        brake.Handbrake = Lamp(brake.gameObject, "Handbrake");
        var fuel = Child(panel, "Fuel").AddComponent<HDES_GP_GasolineByImage>();
        fuel.gasolineImages = new AbstractHComponentDescriptor.ImagesArray { totalImages = Lamps(fuel.gameObject, "Fuel", 4) };
        return Register(panel);
    }

    private static GameObject MachineryDashboard()
    {
        var panel = Panel("MachineryDashboard");
        var basic = Child(panel, "Basic").AddComponent<HDES_IG_BasicDashboard>();
        basic.velocity = Units(basic.gameObject, "Speed");
        basic.rpm = Units(basic.gameObject, "Rpm");
        basic.gears = Gear(basic.gameObject, "Automatic");
        basic.littleGear = Gear(basic.gameObject, "Gear");
        Lamps<HDES_MachineryFailures>(panel, "Failures");
        Lamps<HDES_MSP_BeltHandbrakePreheating>(panel, "Handbrake");
        Lamps<HDES_MachineryHandAccelerator>(panel, "HandAccelerator");
        return Register(panel);
    }

    private static GameObject ForkliftDashboard()
    {
        var panel = Panel("ForkliftDashboard");
        var velocity = Child(panel, "Velocity").AddComponent<HDES_LP_Velocity>();
        velocity.Velocimeter = new HDES_LP_Velocity.LedVelocimeter
        {
            NumbersUnit = Lamps(velocity.gameObject, "Unit", 10),
            NumbersTen = Lamps(velocity.gameObject, "Ten", 10),
            KmhIndicator = Lamp(velocity.gameObject, "Kmh")
        };
        var gear = Lamps<HDES_LP_Gear>(panel, "Gear");
        gear.Gears = Lamps(gear.gameObject, "Gear", 3);
        Lamps<HDES_LP_Lights>(panel, "Lights");
        Lamps<HDES_LP_Failures>(panel, "Failures");
        Lamps<HDES_LP_LightIndicators>(panel, "Indicators");
        var basic = Child(panel, "BasicParameters").AddComponent<HDES_LP_BasicParameters>();
        basic.Speed = Kilometers(basic.gameObject, "Speed");
        basic.Height = Kilometers(basic.gameObject, "Height");
        basic.Fuel = new Bar { BarComponents = Lamps(basic.gameObject, "Fuel", 5), MaxValue = 1f };
        basic.WaterTemperature = new Bar { BarComponents = Lamps(basic.gameObject, "Water", 5), MaxValue = 1f };
        basic.BatteryStatus = new Bar { BarComponents = Lamps(basic.gameObject, "Battery", 4), MaxValue = 1f };
        basic.TimeTravel = new HDES_LP_BasicParameters.LedTime
        {
            MinuteSecondPoints = Lamp(basic.gameObject, "Colon"),
            NumbersTenMinute = Digits(basic.gameObject, "MinuteTens"),
            NumbersUnitMinute = Digits(basic.gameObject, "MinuteUnits"),
            NumbersTenSecond = Digits(basic.gameObject, "SecondTens"),
            NumbersUnitSecond = Digits(basic.gameObject, "SecondUnits")
        };
        return Register(panel);
    }

    /// <summary>
    /// The student's dashboard as the instructor sees it: speed and gear, and for a road vehicle
    /// its lamps and fuel (panels that mirror the student's telemetry).
    /// </summary>
    private static GameObject InstructorDashboard(Family family)
    {
        var panel = Panel(family + "InstructorDashboard");
        var speed = Child(panel, "Speed").AddComponent<HDES_GP_SpeedNumbers>();
        speed.speedNumbers = Label(speed.gameObject, "Value");
        var gear = Child(panel, "Gear").AddComponent<HDES_PI_GearText>();
        gear.GearText = Label(gear.gameObject, "Value");
        if (family == Family.RoadVehicle)
        {
            var lights = Child(panel, "Lights").AddComponent<HDES_TP_Lights>();
            lights.BeamLights = Lamp(lights.gameObject, "Beam");
            lights.FullBeamLights = Lamp(lights.gameObject, "FullBeam");
            lights.LeftBlinker = Lamp(lights.gameObject, "Left");
            lights.RightBlinker = Lamp(lights.gameObject, "Right");
            var fuel = Child(panel, "Fuel").AddComponent<HDES_GP_GasolineByImage>();
            fuel.gasolineImages = new AbstractHComponentDescriptor.ImagesArray { totalImages = Lamps(fuel.gameObject, "Fuel", 4) };
        }
        return Register(panel);
    }

    private static GameObject InstructorPanel(Family family)
    {
        var panel = Panel(family + "InstructorPanel");
        var title = Child(panel, "Title").AddComponent<HDES_PI_GeneralPanel>();
        title.Title = Label(title.gameObject, "Text");
        var table = Child(panel, "Infractions").AddComponent<HDES_PI_InfractionsTable>();
        table.securityPointsText = Label(table.gameObject, "SecurityTitle");
        table.securitypoints = Label(table.gameObject, "Security");
        table.efficiencyPointsText = Label(table.gameObject, "EfficiencyTitle");
        table.efficiencyPoints = Label(table.gameObject, "Efficiency");
        table.scrollViewContent = Child(table.gameObject, "Rows");
        var row = new GameObject("Infraction");
        var rowDescriptor = row.AddComponent<HDES_PI_InfractionRowButton>();
        rowDescriptor.icon = Lamp(row, "Icon");
        rowDescriptor.message = Label(row, "Message");
        rowDescriptor.infractionTime = Label(row, "Time");
        rowDescriptor.button = row.AddComponent<Button>();
        EngineHost.MakeAsset(row);
        table.infractionsTextGO = row;
        var vehicle = Child(panel, "Vehicle").AddComponent<HDES_PI_HudVehicleDataPanels>();
        vehicle.DynamicToggle = Child(vehicle.gameObject, "PanelToggle").AddComponent<Toggle>();
        Label(vehicle.DynamicToggle.gameObject, "Title");
        vehicle.DynamicToggle.gameObject.SetActive(false);
        vehicle.DynamicPanel = Child(vehicle.gameObject, "Panel");
        vehicle.DynamicPanel.AddComponent<RectTransform>();
        vehicle.DynamicPanel.AddComponent<CanvasGroup>();
        vehicle.DynamicPanel.SetActive(false);
        vehicle.StaticPanels = new[]
        {
            new HDES_PI_HudVehicleDataPanels.PanelsToInstantiate
            {
                PanelType = HUDVehicleData.PanelType.DASHBOARD2,
                CanvasGroup = Child(vehicle.gameObject, "Dashboard").AddComponent<CanvasGroup>()
            }
        };
        AddEventPanels(panel);
        return Register(panel);
    }

    private static GameObject NewScreen<T>(string name) where T : AbstractHScreen
    {
        var screen = new GameObject(name);
        screen.AddComponent<RectTransform>();
        screen.AddComponent<T>();
        Resources.Register(name, screen);
        return screen;
    }

    private static GameObject Panel(string name)
    {
        var panel = new GameObject(name);
        panel.AddComponent<RectTransform>();
        EngineHost.MakeAsset(panel);
        return panel;
    }

    private static GameObject Register(GameObject panel)
    {
        Resources.Register(panel.name, panel);
        return panel;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    private static Text Label(GameObject parent, string name) => Child(parent, name).AddComponent<Text>();

    private static TMP_Text Tmp(GameObject parent, string name) => Child(parent, name).AddComponent<TextMeshProUGUI>();

    private static Image Lamp(GameObject parent, string name) => Child(parent, name).AddComponent<Image>();

    private static Image[] Lamps(GameObject parent, string name, int count)
    {
        var lamps = new Image[count];
        for (int i = 0; i < count; i++) lamps[i] = Lamp(parent, name + (i + 1));
        return lamps;
    }

    /// <summary>
    /// A panel of lamps: each lamp the descriptor names is an image of that name, off until its
    /// handler lights it.
    /// </summary>
    private static T Lamps<T>(GameObject panel, string name) where T : AbstractHComponentDescriptor
    {
        var descriptor = Child(panel, name).AddComponent<T>();
        foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (field.FieldType == typeof(Image))
            {
                var lamp = Lamp(descriptor.gameObject, field.Name);
                lamp.enabled = false;
                field.SetValue(descriptor, lamp);
            }
        return descriptor;
    }

    private static AbstractHComponentDescriptor.LedKilometer Kilometers(GameObject parent, string name) => new AbstractHComponentDescriptor.LedKilometer
    {
        KilometerUnit = Lamp(parent, name + "Unit"),
        NumbersHundred = Digits(parent, name + "Hundreds"),
        NumbersTen = Digits(parent, name + "Tens"),
        NumbersUnit = Digits(parent, name + "Units")
    };

    /// <summary>
    /// A LED figure: one image for each digit, named by it (Name0 to Name9).
    /// </summary>
    private static Image[] Digits(GameObject parent, string name)
    {
        var digits = new Image[10];
        for (int i = 0; i < 10; i++) digits[i] = Lamp(parent, name + i);
        return digits;
    }

    private static AbstractHComponentDescriptor.UnitsDisplay Units(GameObject parent, string name) => new AbstractHComponentDescriptor.UnitsDisplay
    {
        ValueText = Tmp(parent, name),
        UnitsText = Tmp(parent, name + "Units")
    };

    private static AbstractHComponentDescriptor.LedGearTMPText Gear(GameObject parent, string name) => new AbstractHComponentDescriptor.LedGearTMPText
    {
        Gear = Tmp(parent, name),
        ShortGearArrow = Lamp(parent, name + "Short"),
        LongGearArrow = Lamp(parent, name + "Long")
    };
}
