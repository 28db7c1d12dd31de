using System.Collections.Generic;
using System.Linq;
using RouteCreator;
using TellaDor.Services;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.Services.TrainingManager;
using TMPro;
using TrainingManager;
using TrainingManager.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The training manager editor's scene, built in code as its scene and prefabs would hold it: the
/// editor's camera (a fly camera), the editor's exercise and scene services,
/// the main menu (add-item, locutions, save, exercise objects and wizard page buttons), the add-item
/// menu with its asset, LogSim asset, pallet, spawn point and trigger panels, the item prefabs
/// with their option panels (name, enabled, move, turn, scale, delete), the user and traffic
/// route panels, the dialog and the exercise wizard (general, goals, infractions and summary
/// pages). Every button is named by what it does, so the input script clicks it by its name.
/// </summary>
public static partial class StartTrainingManager
{
    /// <summary>
    /// The editor scene's bindings.
    /// </summary>
    public class EditorInstaller : MonoInstaller
    {
        public GameObject CameraTemplate;
        public AddItemController AddItem;
        public TMRuntimeDialog Dialog;
        public TMRuntimeMenu Menu;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<TrainingManagerEditorGlobalService>().AsSingle();
            Container.BindInterfacesTo<TrainingManagerEditorSceneService>().FromNewComponentOnNewGameObject().AsSingle();
            Container.BindIFactory<LogicCameraSetting, CamParams, ILogicCamera>().FromFactory<LogicCameraFactory>();
            Container.BindInstance(CameraTemplate).WhenInjectedInto<IFactory<LogicCameraSetting, CamParams, ILogicCamera>>();
            Container.BindInterfacesAndSelfTo<TrainingManagerEditorCameraService>().AsSingle();
            Container.Bind<TrainingManagerEditorCircuitLinesManager>().FromNewComponentOnNewGameObject().AsSingle();
            Container.BindFactory<Vector3, CircuitLineController, CircuitLineController.LineControllerFactory>();
            Container.BindInstance(AddItem);
            Container.BindInstance(Dialog);
            Container.BindInstance(Menu);
        }
    }

    /// <summary>
    /// The editor's UI, built under one root that is switched on once it is whole; its buttons
    /// are named so the input script can click them.
    /// </summary>
    private sealed class Editor
    {
        public Transform Root;
        public AddItemController AddItem;
        public TMRuntimeDialog Dialog;
        public TMRuntimeMenu Menu;
        public UserRoutePanelController UserRoute;
        public TrafficRoutePanelController TrafficRoute;
        public Transform ExerciseObjects;
        public GameObject Button;
        public GameObject CircuitLinePanel;
    }

    /// <summary>
    /// The editor scene's installer, with the scene's UI and the prefabs of the items it places.
    /// Once the scene is loaded the camera starts flying and the exercise objects panel lists the
    /// exercise's routes.
    /// </summary>
    public static EditorInstaller AddEditorInstaller(GameObject scene, SceneContext sceneContext)
    {
        var editor = BuildEditor();
        var installer = scene.AddComponent<EditorInstaller>();
        installer.CameraTemplate = EditorCameraTemplate();
        installer.AddItem = editor.AddItem;
        installer.Dialog = editor.Dialog;
        installer.Menu = editor.Menu;
        sceneContext.PostResolve += () =>
        {
            var container = sceneContext.Container;
            // The folder the editor saves the exercise to, as the launcher names it.
            container.Resolve<TrainingManagerEditorGlobalService>().ExercisePath = JALTALORMonoInstaller.Configuration.GetValue("Configuration_TMExercisePath");
            container.Resolve<IOrchestrator>().OnLoadComplete += () =>
            {
                container.Resolve<TrainingManagerEditorCameraService>().Start();
                ListRoutes(editor, container.Resolve<TrainingManagerEditorGlobalService>().Exercise.TrainingManagerExercise.Routes);
                StartCircuitLines(editor, container.Resolve<TrainingManagerEditorCircuitLinesManager>());
            };
        };
        return installer;
    }

    /// <summary>
    /// A logic camera with its fly and top-down parts, whose FSM flies once the editor starts it.
    /// </summary>
    private static GameObject EditorCameraTemplate()
    {
        var template = new GameObject("EditorCamera");
        template.AddComponent<FsmInjector>();
        template.AddComponent<SimpleLogicCamera>();
        template.AddComponent<FlyCamera>();
        template.AddComponent<OrthoCamera>();
        template.AddComponent<Camera>().cullingMask = -1;
        template.transform.SetPositionAndRotation(new Vector3(0, 30, -30), Quaternion.Euler(45, 0, 0));
        var fsm = template.AddComponent<PlayMakerFSM>().Fsm;
        fsm.AddState("Idle").Transitions.Add(new HutongGames.PlayMaker.FsmTransition { EventName = "Start", ToState = "Fly" });
        fsm.AddState("Fly");
        EngineHost.MakeAsset(template);
        return template;
    }

    private static Editor BuildEditor()
    {
        var editor = new Editor();
        var root = new GameObject("TrainingManagerEditor");
        root.SetActive(false);
        root.AddComponent<Canvas>();
        editor.Root = root.transform;
        editor.Button = NewButtonPrefab();

        editor.Dialog = BuildDialog(editor.Root);
        editor.AddItem = BuildAddItemMenu(editor);
        var locutions = BuildLocutions(editor);
        editor.UserRoute = BuildUserRoutePanel(editor);
        editor.TrafficRoute = BuildTrafficRoutePanel(editor);
        editor.CircuitLinePanel = CircuitLinePanelPrefab();
        var pages = BuildWizard(editor);

        editor.Menu = Node("Menu", editor.Root).gameObject.AddComponent<TMRuntimeMenu>();
        editor.ExerciseObjects = Node("ExerciseObjects", editor.Menu.transform);
        Set(editor.Menu, "objectsPanel", editor.ExerciseObjects.gameObject);
        Set(editor.Menu, "developPanels", new List<GameObject> { locutions.LocutionsDialogInstance });
        Button("Add", editor.Menu.transform, () => editor.AddItem.EnablePanel(!editor.AddItem.PanelEnabled()));
        Button("Locutions", editor.Menu.transform, locutions.OpenLocutionsDialog);
        Set(editor.Menu, "generalParams", pages[0].GetComponent<GlobalExerciseParamsController>());
        Set(editor.Menu, "goalsConfig", pages[1].GetComponent<GoalsConfigController>());
        Set(editor.Menu, "infractionsConfig", pages[2].GetComponent<InfractionsConfigController>());
        Button("Save", editor.Menu.transform, () =>
        {
            if (!editor.Menu.SaveExercise()) Debug.Log("Training manager editor: exercise not saved, required fields missing, " + editor.Dialog.Message.text);
        });
        foreach (var page in pages)
            Button(page.name.Replace("Page", ""), editor.Menu.transform, () => { foreach (var other in pages) other.Enabled = other == page; });

        editor.Root.gameObject.SetActive(true);
        return editor;
    }

    /// <summary>
    /// The exercise objects panel holds a button for each of the exercise's routes, which opens
    /// the route's panel.
    /// </summary>
    private static void ListRoutes(Editor editor, TellaDor.Services.TrainingManager.Routes routes)
    {
        Button(routes.UserVehicle.Name, editor.ExerciseObjects, () => OpenRoute(editor.UserRoute, routes.UserVehicle));
        foreach (var route in routes.TrafficRoutes)
            Button(route.Name, editor.ExerciseObjects, () => OpenRoute(editor.TrafficRoute, route));
    }

    /// <summary>
    /// The circuit lines of the exercise (its scene's part once the exercise is there, with the
    /// fly camera) and the menu's `CircuitLine` button, which turns click-to-create on and off.
    /// </summary>
    private static void StartCircuitLines(Editor editor, TrainingManagerEditorCircuitLinesManager lines)
    {
        lines.NodePanelPrefab = editor.CircuitLinePanel;
        lines.NodePanelParent = editor.Root;
        lines.Initialize();
        lines.InitializeInScene();
        Button("CircuitLine", editor.Menu.transform, () => lines.createCircuitLineNodeOnclick = !lines.createCircuitLineNodeOnclick);
    }

    /// <summary>
    /// A circuit line node's panel: the line's width and alpha (a slider and its field), the
    /// node's move and delete, the line's delete.
    /// </summary>
    private static GameObject CircuitLinePanelPrefab()
    {
        var root = new GameObject("CircuitLinePanel");
        var controller = root.AddComponent<CircuitLinePanelController>();
        var panel = RectNode("Options", root.transform, new Vector2(300, 200));
        Set(controller, "panel", panel.gameObject);
        var width = Field("LineWidth", panel, null);
        Wire(width.onEndEdit, controller.SetLineWidth);
        Set(controller, "lineWidthInputField", width);
        var slider = Node("Alpha", panel).gameObject.AddComponent<Slider>();
        Wire(slider.onValueChanged, controller.UpdatealphaInputField);
        Wire(slider.onValueChanged, controller.SetLineAlpha);
        Set(controller, "slider", slider);
        var alpha = Field("AlphaValue", panel, null);
        Wire(alpha.onEndEdit, controller.UpdateSliderOnInputFieldUpdate);
        Set(controller, "alphaInputField", alpha);
        Set(controller, "_dynamicButtons", new List<GameObject>());
        Set(controller, "_verticalLayoutRectTransf", panel);
        Wire(Button("Move", panel, null).onClick, controller.ShowMoveGizmo);
        Wire(Button("DeleteNode", panel, null).onClick, controller.DeleteNode);
        Wire(Button("DeleteLine", panel, null).onClick, controller.DeleteLine);
        EngineHost.MakeAsset(root);
        return root;
    }

    private static void OpenRoute(EditRoutePanelController panel, Route route)
    {
        panel.Open(route);
        panel.EnablePanel(true);
    }

    private static TMRuntimeDialog BuildDialog(Transform root)
    {
        var dialog = Node("Dialog", root).gameObject.AddComponent<TMRuntimeDialog>();
        dialog.Title = Text("Title", dialog.transform);
        dialog.Message = Text("Message", dialog.transform);
        dialog.Icon = Node("Icon", dialog.transform).gameObject.AddComponent<Image>();
        dialog.ErrorTitleText = "locution_error";
        dialog.OkTitleText = "locution_ok";
        dialog.ConfirmButton = Node("Ok", dialog.transform).gameObject.AddComponent<Button>();
        dialog.CancelButton = Node("Cancel", dialog.transform).gameObject.AddComponent<Button>();
        dialog.gameObject.SetActive(false);
        return dialog;
    }

    /// <summary>
    /// The add-item menu: its asset, LogSim asset and pallet buttons (which the TM loader plugin
    /// shows for the base product) and the objects menu's spawn point and trigger entries each
    /// open a panel of item buttons; its position is where new items go.
    /// </summary>
    private static AddItemController BuildAddItemMenu(Editor editor)
    {
        var addItem = Panel<AddItemController>("AddItem", editor.Root, true);
        var menu = addItem.GetPanelTransform();
        var assets = ItemsPanel<AssetsPanelController>("AssetsPanel", editor, TMItemType.Asset, AssetPrefab("Cone", false), AssetPrefab("Indication", true));
        var logSimAssets = ItemsPanel<LogSimAssetsPanelController>("LogSimAssetsPanel", editor, TMItemType.LogSimAsset, LogSimAssetPrefab("Crate"));
        var pallets = ItemsPanel<AssetsPanelController>("PalletsPanel", editor, TMItemType.Pallet, PalletPrefab(editor.Root));
        var spawnPoints = ItemsPanel<AssetsPanelController>("SpawnPointsPanel", editor, TMItemType.SpawnPoint, SpawnPointPrefab());
        var triggers = ItemsPanel<AssetsPanelController>("TriggersPanel", editor, TMItemType.Trigger, TriggerPrefab());
        foreach (var panel in new PanelController[] { assets, logSimAssets, pallets, spawnPoints, triggers }) panel.transform.SetParent(addItem.transform);

        addItem.AssetButton = SubPanelButton("Assets", menu, addItem, assets);
        addItem.LogSimAssetButton = SubPanelButton("LogSimAssets", menu, addItem, logSimAssets);
        addItem.PalletButton = SubPanelButton("Pallets", menu, addItem, pallets);
        addItem.LogSimAssetButton.SetActive(false);
        addItem.PalletButton.SetActive(false);

        // The objects menu shares the add-item menu's panel and adds its own entries to it.
        var objects = Node("Objects", addItem.transform).gameObject.AddComponent<MultiSubPanelsController>();
        Set(objects, "panel", menu.gameObject);
        objects.buttonPrefab = editor.Button;
        objects.listToUse = new List<MultiSubPanelsController.SubPanel>
        {
            new MultiSubPanelsController.SubPanel { name = "SpawnPoints", panel = spawnPoints },
            new MultiSubPanelsController.SubPanel { name = "Triggers", panel = triggers },
        };
        return addItem;
    }

    /// <summary>
    /// A menu button opens its panel as the objects menu's entries do: the menu closes, the panel
    /// opens and the camera's inputs stop.
    /// </summary>
    private static GameObject SubPanelButton(string name, Transform menu, AddItemController addItem, PanelController panel)
    {
        return Button(name, menu, () =>
        {
            addItem.TogglePanel();
            panel.TogglePanel(false);
            panel.SetInputMapsEnabled(false);
        }).gameObject;
    }

    /// <summary>
    /// A panel of item buttons, one for each prefab, and a button that closes it.
    /// </summary>
    private static T ItemsPanel<T>(string name, Editor editor, TMItemType type, params GameObject[] prefabs) where T : AssetsPanelController
    {
        var panel = Panel<T>(name, editor.Root, false);
        Set(panel, "prefabs", prefabs.ToList());
        Set(panel, "buttonPrefab", editor.Button);
        Set(panel, "itemType", type);
        Button("Close", panel.GetPanelTransform(), () =>
        {
            panel.TogglePanel(true);
            panel.SetInputMapsEnabled(true);
        });
        return panel;
    }

    private static LocutionsController BuildLocutions(Editor editor)
    {
        var locutions = Panel<LocutionsController>("Locutions", editor.Root, true);
        var row = new GameObject("Locution");
        Text("Alias", row.transform);
        Text("Text", row.transform);
        Node("Delete", row.transform).gameObject.AddComponent<Button>();
        EngineHost.MakeAsset(row);
        locutions.LocutionPrefab = row;
        locutions.LocutionsDialogInstance = Node("LocutionsDialog", locutions.GetPanelTransform()).gameObject;
        locutions.LocutionsContainer = Node("LocutionsList", locutions.LocutionsDialogInstance.transform);
        Button("CloseLocutions", locutions.LocutionsDialogInstance.transform, locutions.CloseLocutionsDialog);
        locutions.LocutionsDialogInstance.SetActive(false);
        return locutions;
    }

    /// <summary>
    /// The user route's panel: its properties (edit, delete) and what the vehicle does at the
    /// route's end.
    /// </summary>
    private static UserRoutePanelController BuildUserRoutePanel(Editor editor)
    {
        var panel = Panel<UserRoutePanelController>("UserRoutePanel", editor.Root, false);
        var properties = RoutePanelPart("Properties", panel);
        Set(panel, "propertiesPanel", properties);
        Set(panel, "repetitionsButtonText", Text("Repetitions", panel.GetPanelTransform()));
        var repetitions = RoutePanelPart("RepetitionsPanel", panel);
        Set(panel, "repetitionsPanel", repetitions);
        Button("EditRoute", properties.transform, panel.EditRoute);
        Button("DeleteRoute", properties.transform, panel.ShowConfirmPopup);
        RepetitionButtons(repetitions.transform, panel.SetRepetitions);
        return panel;
    }

    /// <summary>
    /// A traffic route's panel: name, speed and frequency fields, one or many entities, what they
    /// do at the route's end, edit and delete.
    /// </summary>
    private static TrafficRoutePanelController BuildTrafficRoutePanel(Editor editor)
    {
        var panel = Panel<TrafficRoutePanelController>("TrafficRoutePanel", editor.Root, false);
        var properties = RoutePanelPart("Properties", panel);
        Set(panel, "propertiesPanel", properties);
        Set(panel, "repetitionsButtonText", Text("Repetitions", panel.GetPanelTransform()));
        Set(panel, "quantityButtonText", Text("Quantity", panel.GetPanelTransform()));
        var one = RoutePanelPart("OneEntityRepeatPanel", panel);
        var many = RoutePanelPart("ManyEntitiesRepeatPanel", panel);
        var quantity = RoutePanelPart("QuantityPanel", panel);
        Set(panel, "oneEntityRepeatPanel", one);
        Set(panel, "manyEntitiesRepeatPanel", many);
        Set(panel, "quantityPanel", quantity);
        Set(panel, "nameInputField", Field("RouteName", properties.transform, panel.SetName));
        Set(panel, "speedInputField", Field("Speed", properties.transform, panel.SetSpeed));
        Set(panel, "frequencyInputField", Field("Frequency", properties.transform, panel.SetFrenquency));
        var collisionable = Toggle("Collisionable", properties.transform);
        collisionable.onValueChanged.AddListener(_ => panel.SetCollisionable());
        Set(panel, "collisionableToggle", collisionable);
        Button("EditRoute", properties.transform, panel.EditRoute);
        Button("DeleteRoute", properties.transform, panel.ShowConfirmPopup);
        Button("Quantity", properties.transform, panel.ShowPropertiesPanel);
        Button("OneEntity", quantity.transform, () => panel.SetEntityMode(0));
        Button("ManyEntities", quantity.transform, () => panel.SetEntityMode(1));
        RepetitionButtons(one.transform, panel.SetRepetitions);
        RepetitionButtons(many.transform, panel.SetRepetitions);
        return panel;
    }

    private static GameObject RoutePanelPart(string name, PanelController panel)
    {
        return RectNode(name, panel.GetPanelTransform(), new Vector2(200, 100)).gameObject;
    }

    /// <summary>
    /// The loop types: disappear at the end, stay there, start again.
    /// </summary>
    private static void RepetitionButtons(Transform panel, System.Action<int> setRepetitions)
    {
        Button("Disappear", panel, () => setRepetitions(0));
        Button("Stay", panel, () => setRepetitions(1));
        Button("Restart", panel, () => setRepetitions(2));
    }

    /// <summary>
    /// The exercise wizard: the general page (title, description, time limit, preview), the
    /// goals and infractions pages and the summary of them all.
    /// </summary>
    private static WizardPage[] BuildWizard(Editor editor)
    {
        var wizard = Node("Wizard", editor.Root);
        var generalPage = Node("GeneralPage", wizard);
        generalPage.gameObject.SetActive(false);
        var general = generalPage.gameObject.AddComponent<GlobalExerciseParamsController>();
        general.TitleInputField = Field("Title", generalPage, general.SetTitle);
        general.DescriptionInputField = Field("Description", generalPage, general.SetDescription);
        general.TitleVariableText = Text("TitleVariable", generalPage);
        general.DescriptionVariableText = Text("DescriptionVariable", generalPage);
        general.Timer = Node("Timer", generalPage).gameObject.AddComponent<TimerController>();
        general.Timer.TimerToggle = general.Timer.gameObject.AddComponent<Toggle>();
        general.PreviewImage = Node("Preview", generalPage).gameObject.AddComponent<Image>();
        general.PreviewImagePlaceholder = Node("PreviewPlaceholder", generalPage).gameObject;
        Set(general, "runtimeDialog", editor.Dialog);
        Button("CheckRequiredFields", generalPage, () => Debug.Log("Training manager editor: required fields "
            + (general.CheckRequiredFields() ? "filled" : "missing, " + editor.Dialog.Message.text)));

        // Each page's row and the button that hands it to the page: a goal's title and
        // repetitions, an infraction and its points.
        var goalsPage = Node("GoalsPage", wizard);
        var goals = goalsPage.gameObject.AddComponent<GoalsConfigController>();
        var goal = Node("Goal", goalsPage).gameObject.AddComponent<GoalConfController>();
        goal.Title = (TextMeshProUGUI)Field("GoalTitle", goal.transform, null).textComponent;
        goal.Repetitions = Field("Repetitions", goal.transform, null);
        Button("EditGoal", goal.transform, () => goals.EditGoal(goal.gameObject));
        var infractionsPage = Node("InfractionsPage", wizard);
        var infractions = infractionsPage.gameObject.AddComponent<InfractionsConfigController>();
        var infraction = Node("Infraction", infractionsPage).gameObject.AddComponent<InfractionConfController>();
        infraction.InfractionDropdown = infraction.gameObject.AddComponent<TMP_Dropdown>();
        infraction.InfractionDropdown.AddOptions(System.Enum.GetNames(typeof(TellaDor.Services.Infraction.InfractionId)).ToList());
        infraction.Points = Field("Points", infraction.transform, null);
        Button("EditInfraction", infraction.transform, () => infractions.EditInfraction(infraction.gameObject));

        var summaryPage = Node("SummaryPage", wizard);
        summaryPage.gameObject.SetActive(false);
        var summary = summaryPage.gameObject.AddComponent<SummaryPanelController>();
        foreach (var field in new[] { "summaryTitleText", "summaryDescriptionText", "summaryTimerText", "advancedConfigText" })
            Set(summary, field, Text(field, summaryPage));
        Set(summary, "titleText", general.TitleInputField.textComponent);
        Set(summary, "descriptionText", general.DescriptionInputField.textComponent);
        Set(summary, "ToggleGroupDict", new SummaryPanelController.ToggleSummaryDictionary());
        var advanced = Node("AdvancedConfig", summaryPage).gameObject.AddComponent<AdvancedVehicleConfig>();
        advanced.TitleText = Text("Title", advanced.transform, "Aids");
        advanced.ChildPanel = Node("Options", advanced.transform).gameObject;
        Set(summary, "advancedConfigGroup", advanced);
        var row = new GameObject("SummaryRow");
        var rowController = row.AddComponent<GoalSummaryController>();
        rowController.Title = Text("Title", row.transform);
        rowController.Repetitions = Text("Repetitions", row.transform);
        EngineHost.MakeAsset(row);
        Set(summary, "goalSummaryPrefab", row);
        Set(summary, "infractionSummaryPrefab", row);
        foreach (var (field, section) in new[] { ("goalsParent", "GoalsSection"), ("infractionsParent", "InfractionsSection") })
        {
            var parent = Node(field, Node(section, summaryPage));
            parent.parent.gameObject.SetActive(false);
            Set(summary, field, parent.gameObject);
        }
        Set(summary, "goalsController", goals);
        Set(summary, "infractionsController", infractions);

        var pages = new[] { generalPage, goalsPage, infractionsPage, summaryPage }.Select(page =>
        {
            var wizardPage = page.gameObject.AddComponent<WizardPage>();
            wizardPage.OnWizardPageActivation = new WizardPageActivation();
            return wizardPage;
        }).ToArray();
        generalPage.gameObject.SetActive(true);
        goalsPage.gameObject.SetActive(false);
        infractionsPage.gameObject.SetActive(false);
        return pages;
    }

    /// <summary>
    /// An asset's prefab: its model, clicked to open its option panel, with the panel as its
    /// child (an indication also lies flat or stands, and is scaled).
    /// </summary>
    private static GameObject AssetPrefab(string name, bool indication)
    {
        var root = Model(name);
        var controllerObject = CanvasNode(name, root.transform);
        ItemController controller;
        if (indication)
        {
            var indicationController = controllerObject.gameObject.AddComponent<IndicationController>();
            var vertical = Toggle("Vertical", controllerObject);
            vertical.isOn = false;
            Wire(vertical.onValueChanged, indicationController.OnVerticalTogglePressed);
            Set(indicationController, "verticalToggle", vertical);
            var color = controllerObject.gameObject.AddComponent<TMP_Dropdown>();
            color.AddOptions(new List<string> { "Green", "White" });
            Wire(color.onValueChanged, indicationController.SetColor);
            Set(indicationController, "colorDropdown", color);
            Set(indicationController, "colorOptionRow", color.gameObject);
            var noPass = new GameObject("NoPassIndication");
            EngineHost.MakeAsset(noPass);
            Set(indicationController, "noPassIndicationPrefab", noPass);
            controller = indicationController;
        }
        else controller = controllerObject.gameObject.AddComponent<AssetController>();
        var enabled = ItemPanel(controller, controllerObject);
        Set(controller, "enableToggle", enabled);
        Wire(enabled.onValueChanged, ((AssetController)controller).SetEnabled);
        if (indication) Wire(Button("Scale", controller.GetPanelTransform(), null).onClick, ((IndicationController)controller).ShowScaleGizmo);
        EngineHost.MakeAsset(root);
        return root;
    }

    private static GameObject LogSimAssetPrefab(string name)
    {
        var root = Model(name);
        var controllerObject = CanvasNode(name, root.transform);
        var controller = controllerObject.gameObject.AddComponent<LogSimAssetController>();
        var enabled = ItemPanel(controller, controllerObject);
        Set(controller, "enableToggle", enabled);
        enabled.onValueChanged.AddListener(_ => controller.SetEnabled());
        EngineHost.MakeAsset(root);
        return root;
    }

    /// <summary>
    /// A pallet shows the placeholder model of its type (the scene's LogSim pallet types).
    /// </summary>
    private static GameObject PalletPrefab(Transform sceneRoot)
    {
        var pallets = Node("LogSimPallets", sceneRoot).gameObject.AddComponent<TMLogSimPallets>();
        foreach (var type in new[] { "EuroPallet", "AmericanPallet" })
        {
            var placeholder = Model(type + "Placeholder");
            placeholder.AddComponent<TMSpecialComponents>();
            EngineHost.MakeAsset(placeholder);
            pallets.pallets.Add(new TMLogSimPallets.Pallet { palletNameUI = type, placeholderGO = placeholder });
        }
        var root = new GameObject("Pallet");
        root.AddComponent<BoxCollider>();
        root.AddComponent<ShowOptionsPanelOnClick>();
        root.AddComponent<Canvas>();
        var controller = root.AddComponent<TMPalletController>();
        ItemPanel(controller, root.transform);
        var typeDropdown = controller.GetPanelTransform().gameObject.AddComponent<TMP_Dropdown>();
        Wire(typeDropdown.onValueChanged, controller.SetType);
        Set(controller, "typeDropdown", typeDropdown);
        Set(controller, "logsimPallets", pallets);
        EngineHost.MakeAsset(root);
        return root;
    }

    private static GameObject SpawnPointPrefab()
    {
        var root = new GameObject("SpawnPoint");
        root.AddComponent<BoxCollider>();
        root.AddComponent<ShowOptionsPanelOnClick>();
        root.AddComponent<MojoSharp.SmartObjects.SmartSpawnPoint>();
        root.AddComponent<Canvas>();
        var controller = root.AddComponent<SpawnPointController>();
        var enabled = ItemPanel(controller, root.transform);
        Set(controller, "enableToggle", enabled);
        enabled.onValueChanged.AddListener(_ => controller.SetEnabled());
        var initial = Toggle("Initial", controller.GetPanelTransform());
        Wire(initial.onValueChanged, controller.SetIsInitial);
        Set(controller, "initialToggle", initial);
        IconCanvas(controller, root.transform);
        EngineHost.MakeAsset(root);
        return root;
    }

    /// <summary>
    /// A trigger zone with its four halo shapes (cylinder, box, sphere, stop).
    /// </summary>
    private static GameObject TriggerPrefab()
    {
        var root = new GameObject("Trigger");
        root.AddComponent<BoxCollider>().isTrigger = true;
        root.AddComponent<ShowOptionsPanelOnClick>();
        root.AddComponent<Canvas>();
        var controller = root.AddComponent<TriggerController>();
        var halos = new[] { "Cylinder", "Box", "Sphere", "Stop" }.Select(shape =>
        {
            var halo = Model(shape + "Halo");
            EngineHost.MakeAsset(halo);
            return halo;
        }).ToList();
        Set(controller, "Halos", halos);
        var enabled = ItemPanel(controller, root.transform);
        Set(controller, "enableToggle", enabled);
        enabled.onValueChanged.AddListener(_ => controller.SetEnabled());
        var visible = Toggle("Visible", controller.GetPanelTransform());
        Wire(visible.onValueChanged, controller.SetVisible);
        Set(controller, "visibleToggle", visible);
        var halo = controller.GetPanelTransform().gameObject.AddComponent<TMP_Dropdown>();
        halo.AddOptions(new List<string> { "Cylinder", "Box", "Sphere", "Stop" });
        Wire(halo.onValueChanged, controller.SetHalo);
        Set(controller, "haloTypeDropdown", halo);
        Wire(Button("Scale", controller.GetPanelTransform(), null).onClick, controller.ShowScaleGizmo);
        IconCanvas(controller, root.transform);
        EngineHost.MakeAsset(root);
        return root;
    }

    private static void IconCanvas(ItemController controller, Transform root)
    {
        var icon = Node("Icon", root);
        Set(controller, "iconCanvas", icon.gameObject.AddComponent<Canvas>());
        Set(controller, "iconCanvasRaycaster", icon.gameObject.AddComponent<GraphicRaycaster>());
    }

    /// <summary>
    /// An item's option panel, closed: its name field and label, its enabled toggle (returned)
    /// and its move, turn and delete buttons.
    /// </summary>
    private static Toggle ItemPanel(ItemController controller, Transform owner)
    {
        var panel = RectNode("Options", owner, new Vector2(300, 200));
        Set(controller, "panel", panel.gameObject);
        var name = Field("Name", panel, null);
        Wire(name.onEndEdit, (UnityEngine.Events.UnityAction)System.Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), controller, "SetName"));
        Set(controller, "internVariable", name);
        Set(controller, "nameDisplay", Text("NameDisplay", owner));
        Set(controller, "editSubpanel", RectNode("Edit", panel, new Vector2(200, 100)));
        Wire(Button("Move", panel, null).onClick, controller.ShowMoveGizmo);
        Wire(Button("Rotate", panel, null).onClick, controller.ShowRotationGizmo);
        Wire(Button("Delete", panel, null).onClick, controller.DeleteItem);
        panel.gameObject.SetActive(false);
        return Toggle("Enabled", panel);
    }

    /// <summary>
    /// A model of the scene that a click selects, outlined under the pointer.
    /// </summary>
    private static GameObject Model(string name)
    {
        var model = new GameObject(name);
        model.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        model.AddComponent<BoxCollider>();
        model.AddComponent<ShowOptionsPanelOnClick>();
        model.AddComponent<OutlineTM>();
        return model;
    }

    private static T Panel<T>(string name, Transform parent, bool open) where T : PanelController
    {
        var owner = Node(name, parent);
        var panel = RectNode(name + "Panel", owner, new Vector2(300, 200));
        var controller = owner.gameObject.AddComponent<T>();
        Set(controller, "panel", panel.gameObject);
        panel.gameObject.SetActive(open);
        return controller;
    }

    private static GameObject NewButtonPrefab()
    {
        var button = new GameObject("Button");
        button.AddComponent<Button>();
        EngineHost.MakeAsset(button);
        return button;
    }

    private static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        var button = Node(name, parent).gameObject.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Wires a prefab's event to a method of an object of the prefab, as the inspector does: the
    /// copies of the prefab call their own object.
    /// </summary>
    private static void Wire(UnityEngine.Events.UnityEventBase unityEvent, UnityEngine.Events.UnityAction call)
    {
        UnityEditor.Events.UnityEventTools.AddVoidPersistentListener(unityEvent, call);
    }

    private static Toggle Toggle(string name, Transform parent)
    {
        var toggle = Node(name, parent).gameObject.AddComponent<Toggle>();
        var background = toggle.gameObject.AddComponent<ItemToggleController>();
        Set(background, "toggle", toggle);
        Set(background, "background", toggle.gameObject.AddComponent<Image>());
        return toggle;
    }

    /// <summary>
    /// A text field whose end of editing calls its setter.
    /// </summary>
    private static TMP_InputField Field(string name, Transform parent, UnityEngine.Events.UnityAction setter)
    {
        var field = Node(name, parent).gameObject.AddComponent<TMP_InputField>();
        field.textComponent = Text("Text", field.transform);
        if (setter != null) field.onEndEdit.AddListener(_ => setter());
        return field;
    }

    private static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var label = Node(name, parent).gameObject.AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Sets a serialized field, the class's own or a base class's, as the prefab's saved value
    /// would.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
            if (info == null) continue;
            info.SetValue(target, value);
            return;
        }
        throw new System.MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>
    /// A node with a canvas, which takes a rect transform.
    /// </summary>
    private static Transform CanvasNode(string name, Transform parent)
    {
        var node = Node(name, parent).gameObject;
        node.AddComponent<Canvas>();
        return node.transform;
    }

    private static RectTransform RectNode(string name, Transform parent, Vector2 size)
    {
        var node = new GameObject(name).AddComponent<RectTransform>();
        node.sizeDelta = size;
        node.SetParent(parent, false);
        return node;
    }

    private static Transform Node(string name, Transform parent)
    {
        var node = new GameObject(name).transform;
        node.SetParent(parent, false);
        return node;
    }
}
