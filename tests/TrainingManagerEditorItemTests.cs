// Training manager editor: the option panels of the items placed in the scene, the add-item and locution panels, and the route panels.
using System.Collections.Generic;
using System.Linq;
using RouteCreator;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TMPro;
using TrainingManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zenject;

/// <summary>
/// Each test builds the editor with Start and then creates item controllers by hand. Their
/// serialized fields are filled through Machines.Set before the container injects them. EditorScene
/// records the scene calls the controllers make, as strings, and these recorded strings are what
/// many assertions compare.
/// </summary>
public class TrainingManagerEditorItemTests
{
    /// <summary>
    /// Holds what one test needs. Maps casts the resolved input map service so a test can ask
    /// whether a named map is enabled. Exercise reads through Service every time, so it reflects
    /// the exercise that NewExercise created.
    /// </summary>
    private sealed class Editor
    {
        public Simulation Sim;
        public TrainingManagerEditorGlobalService Service;
        public EditorScene Scene = new EditorScene();
        public TMRuntimeDialog Dialog;
        public TMRuntimeMenu Menu;
        public AddItemController AddItem;
        public InputMapSystem Maps => (InputMapSystem)Sim.Resolve<IInputMapService>();
        public TmExercise Exercise => Service.Exercise.TrainingManagerExercise;
    }

    /// <summary>
    /// Reads a non-public instance field by name through reflection on the runtime type. A private
    /// field declared only in a base class is not found this way.
    /// </summary>
    private static T Get<T>(object target, string field) => (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);

    /// <summary>A panel component on a canvas, with its 300 x 200 panel, not injected yet.</summary>
    private static T Panel<T>(string name, Transform parent = null) where T : PanelController
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.AddComponent<Canvas>();
        var panel = new GameObject(name + "Panel");
        panel.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 200);
        panel.transform.SetParent(go.transform);
        var controller = go.AddComponent<T>();
        Machines.Set(controller, "panel", panel);
        return controller;
    }

    private static Toggle Toggle(string name)
    {
        // The ItemToggleController sits on the same object as the toggle and points at it and at
        // an Image used as its background.
        var go = new GameObject(name);
        var toggle = go.AddComponent<Toggle>();
        var background = go.AddComponent<ItemToggleController>();
        Machines.Set(background, "toggle", toggle);
        Machines.Set(background, "background", go.AddComponent<Image>());
        return toggle;
    }

    private static Editor Start()
    {
        var e = new Editor { Sim = Simulation.Start() };
        var container = e.Sim.Container;
        e.Service = container.Instantiate<TrainingManagerEditorGlobalService>();
        // NewExercise runs before anything is injected, so Exercise already has an exercise to
        // read.
        e.Service.NewExercise();
        container.Bind<ITrainingManagerEditorGlobalService>().FromInstance(e.Service);
        container.Bind<ITrainingManagerEditorSceneService>().FromInstance(e.Scene);
        e.Dialog = new GameObject("Dialog").AddComponent<TMRuntimeDialog>();
        e.Dialog.Title = e.Dialog.gameObject.AddComponent<TextMeshProUGUI>();
        e.Dialog.Message = new GameObject("Message").AddComponent<TextMeshProUGUI>();
        e.Dialog.ConfirmButton = new GameObject("Ok").AddComponent<Button>();
        e.Dialog.CancelButton = new GameObject("Cancel").AddComponent<Button>();
        // The dialog gets its title, message and two buttons before the binding, because the route
        // test later clicks these buttons directly.
        container.Bind<TMRuntimeDialog>().FromInstance(e.Dialog);
        e.Menu = new GameObject("Menu").AddComponent<TMRuntimeMenu>();
        Machines.Set(e.Menu, "objectsPanel", new GameObject("Objects"));
        container.Bind<TMRuntimeMenu>().FromInstance(e.Menu);
        e.AddItem = Panel<AddItemController>("AddItem");
        container.Bind<AddItemController>().FromInstance(e.AddItem);
        // Injection happens only after every binding above is in place.
        container.Inject(e.Dialog);
        container.Inject(e.Menu);
        container.Inject(e.AddItem);
        return e;
    }

    /// <summary>An item's option panel under the item's object, with its name fields.</summary>
    private static T Item<T>(GameObject item) where T : ItemController
    {
        // The option panel object is made a child of the item's object. The name field, name
        // display and edit subpanel are then set on it.
        var controller = Panel<T>(item.name, item.transform);
        Machines.Set(controller, "internVariable", new GameObject("Name").AddComponent<TMP_InputField>());
        Machines.Set(controller, "nameDisplay", new GameObject("NameDisplay").AddComponent<TextMeshProUGUI>());
        Machines.Set(controller, "editSubpanel", new GameObject("Edit").AddComponent<RectTransform>());
        return controller;
    }

    private static TMP_Dropdown Dropdown(params string[] options)
    {
        var dropdown = new GameObject("Dropdown").AddComponent<TMP_Dropdown>();
        dropdown.AddOptions(options.ToList());
        return dropdown;
    }

    /// <summary>
    /// Reads the colour of the halo child found under the name held in
    /// NameTemplates.tm_string_halo, through its instance material.
    /// </summary>
    private static Color HaloColor(TriggerController trigger) => trigger.transform.Find(NameTemplates.tm_string_halo).GetComponent<MeshRenderer>().material.color;

    private static TriggerController Trigger(Editor e, TMTrigger record)
    {
        // The record is stored in the triggers manager before the controller exists, and the
        // object is named "Trigger_" plus the record's Id. InitItem runs last, after injection.
        e.Service.TMTriggersManager.AddOrModify(record);
        var root = new GameObject("Trigger_" + record.Id);
        var trigger = root.AddComponent<TriggerController>();
        root.AddComponent<Canvas>();
        var panel = new GameObject("Panel");
        panel.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 200);
        panel.transform.SetParent(root.transform);
        Machines.Set(trigger, "panel", panel);
        Machines.Set(trigger, "internVariable", new GameObject("Name").AddComponent<TMP_InputField>());
        Machines.Set(trigger, "nameDisplay", new GameObject("NameDisplay").AddComponent<TextMeshProUGUI>());
        Machines.Set(trigger, "iconCanvas", new GameObject("Icon").AddComponent<Canvas>());
        Machines.Set(trigger, "iconCanvasRaycaster", new GameObject("IconRaycaster").AddComponent<GraphicRaycaster>());
        var halos = new List<GameObject>();
        // Four halo objects are given, each with its own material, matching the four options of
        // the halo type dropdown.
        for (int i = 0; i < 4; i++)
        {
            var halo = new GameObject("Halo" + i);
            halo.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            halos.Add(halo);
        }
        Machines.Set(trigger, "Halos", halos);
        Machines.Set(trigger, "haloTypeDropdown", Dropdown("Cylinder", "Box", "Sphere", "Stop"));
        Machines.Set(trigger, "enableToggle", Toggle("Enabled"));
        Machines.Set(trigger, "visibleToggle", Toggle("Visible"));
        e.Sim.Container.Inject(trigger);
        trigger.InitItem();
        return trigger;
    }

    [Fact]
    public void ClickingAPlacedTriggerOpensItsPanelWhoseSettingsGoToTheExerciseAndItsHalo()
    {
        var e = Start();
        var trigger = Trigger(e, new TMTrigger { Id = 4, Name = "Gate", Size = new Vector3(2, 1, 2), Enabled = true, Visible = true, HaloType = 3 });
        trigger.EnablePanel(false);
        // After InitItem the halo's scale equals the record's Size of (2, 1, 2).
        Assert.Equal(new Vector3(2, 1, 2), trigger.transform.Find("halo").localScale);
        Assert.Equal(new Color32(0, 253, 185, 255), (Color32)HaloColor(trigger));

        // The pointer sits at (1800, 100) and the panel is expected at (1500, 300). That is one
        // 300-wide panel to the left and one 200-high panel up from the click.
        Input.mousePosition = new Vector3(1800, 100, 0);
        trigger.gameObject.AddComponent<ShowOptionsPanelOnClick>().OnPointerClick(new PointerEventData(null) { button = PointerEventData.InputButton.Left });
        Assert.Same(trigger, e.Scene.ItemOptionsPanel);
        Assert.True(trigger.PanelEnabled());
        Assert.Equal(new Vector3(1500, 300, 0), trigger.GetPanelTransform().position);
        Assert.Equal("Gate", trigger.InternVariable);
        // While the panel is open, the keyboard input map is expected to be off.
        Assert.False(e.Maps.IsMapEnabled("Keyboard"));

        // Hiding the trigger clears Visible in the stored record and leaves the halo drawn at
        // alpha 0.25.
        Get<Toggle>(trigger, "visibleToggle").isOn = false;
        trigger.SetVisible();
        Assert.False(e.Exercise.GetTrigger(4).Visible);
        Assert.Equal(0.25f, HaloColor(trigger).a);

        // The gizmo comes first. ScaleItem then copies the halo's new scale (5, 1, 5) into the
        // record's Size, and the scene records exactly one "Scale halo" call.
        trigger.ShowScaleGizmo();
        trigger.transform.Find("halo").localScale = new Vector3(5, 1, 5);
        trigger.ScaleItem();
        Assert.Equal(new[] { "Scale halo" }, e.Scene.Calls);
        Assert.Equal(new Vector3(5, 1, 5), e.Exercise.GetTrigger(4).Size);
    }

    [Fact]
    public void APlacedAssetIsStoredMovedAndDeletedWithItsScriptsInTheExercise()
    {
        var e = Start();
        var root = new GameObject("Asset_7");
        var asset = Item<AssetController>(root);
        Machines.Set(asset, "enableToggle", Toggle("Enabled"));
        e.Sim.Container.Inject(asset);
        asset.Asset = new TMAsset { Id = 7, Name = "Cone", Guid = "g7", Enabled = true, Scripts = { new TMScript { FileName = "Asset_7_OnHit" } } };
        // AddItemToXML stores the same TMAsset instance in the exercise and adds the root object
        // to the assets manager's object list.
        asset.AddItemToXML();
        Assert.Same(asset.Asset, e.Exercise.GetAsset(7));
        Assert.Equal(new[] { root }, e.Service.TMAssetsManager.Objects);

        root.transform.position = new Vector3(4, 0, 9);
        // MoveItem copies the root's position into the stored record. UpdateValues then shows the
        // record's name in the name field.
        asset.MoveItem();
        Assert.Equal(new Vector3(4, 0, 9), e.Exercise.GetAsset(7).Position);
        asset.UpdateValues();
        Assert.Equal("Cone", asset.InternVariable);

        // DeleteItem only asks the scene to delete the object. DeleteItemFromXML removes the
        // record and the object and queues the asset's script file names in ScriptsToRemove.
        asset.DeleteItem();
        Assert.Equal("Delete Asset_7 Asset g7", e.Scene.Calls.Last());
        asset.DeleteItemFromXML();
        Assert.Empty(e.Exercise.Assets);
        Assert.Empty(e.Service.TMAssetsManager.Objects);
        Assert.Equal(new[] { "Asset_7_OnHit" }, e.Service.ScriptsToRemove);
    }

    [Fact]
    public void AnIndicationStandsUpOrLiesFlatAndFadesWhenDisabled()
    {
        var e = Start();
        // The record is stored disabled and with Vertical unset, so InitItem is expected to lay
        // the indication flat and make it see-through.
        e.Service.TMAssetsManager.AddOrModify(new TMAsset { Id = 2, Size = Vector3.one, Enabled = false });
        var root = new GameObject("Indication_2");
        root.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
        var indication = Item<IndicationController>(root);
        var enabled = Toggle("Enabled");
        var vertical = Toggle("Vertical");
        Machines.Set(indication, "enableToggle", enabled);
        Machines.Set(indication, "verticalToggle", vertical);
        Machines.Set(indication, "colorDropdown", Dropdown("Green", "White"));
        Machines.Set(indication, "colorOptionRow", new GameObject("ColorRow"));
        Machines.Set(indication, "noPassIndicationPrefab", new GameObject("NoPass"));
        e.Sim.Container.Inject(indication);
        indication.InitItem();
        // Lying flat: tipped 90 degrees; disabled: see-through.
        Assert.Equal(90f, e.Exercise.GetAsset(2).Angle.x, 3);
        Assert.Equal(0.25f, root.GetComponent<MeshRenderer>().material.color.a);
        // 3000 is Unity's transparent render queue, which the faded material is expected to use.
        Assert.Equal(3000, root.GetComponent<MeshRenderer>().material.renderQueue);

        // Standing it up is expected to set Vertical, move the stored position to (0, 3, 0) and
        // undo the 90 degree tilt.
        vertical.isOn = true;
        indication.OnVerticalTogglePressed();
        Assert.True(e.Exercise.GetAsset(2).Vertical);
        Assert.Equal(new Vector3(0, 3, 0), e.Exercise.GetAsset(2).Position);
        Assert.Equal(0f, e.Exercise.GetAsset(2).Angle.x, 3);

        enabled.isOn = true;
        indication.SetEnabled();
        Assert.Equal(1f, root.GetComponent<MeshRenderer>().material.color.a);
    }

    [Fact]
    public void ASpawnPointMarkedInitialBecomesTheExercisesStart()
    {
        var e = Start();
        e.Service.TMSpawnPointsManager.AddOrModify(new TMSpawnPoint { Id = 1, Name = "Gate" });
        var root = new GameObject("SpawnPoint_1");
        var spawn = Item<SpawnPointController>(root);
        var initial = Toggle("Initial");
        Machines.Set(spawn, "initialToggle", initial);
        Machines.Set(spawn, "iconCanvas", new GameObject("Icon").AddComponent<Canvas>());
        var raycaster = new GameObject("IconRaycaster").AddComponent<GraphicRaycaster>();
        Machines.Set(spawn, "iconCanvasRaycaster", raycaster);
        e.Sim.Container.Inject(spawn);
        // InitItem with the toggle off leaves the exercise with no initial spawn point. Turning
        // the toggle on and calling SetIsInitial makes this point, named "Gate", the initial one.
        spawn.InitItem();
        Assert.Null(e.Exercise.GetInitialSpawnPoint());

        initial.isOn = true;
        spawn.SetIsInitial();
        Assert.Equal("Gate", e.Exercise.GetInitialSpawnPoint().Name);

        // The gizmo turns the icon's clicks off until the turn is stored, upright.
        spawn.ShowRotationGizmo();
        Assert.False(raycaster.enabled);
        spawn.transform.rotation = Quaternion.Euler(30, 45, 0);
        // The object is turned by (30, 45, 0), but the stored angle keeps only the 45 degree yaw,
        // with x at 0. The icon's raycaster is expected back on once RotateItem has stored it.
        spawn.RotateItem();
        Assert.True(raycaster.enabled);
        Assert.Equal((0f, 45f), (e.Exercise.GetSpawnPoint(1).Angle.x, Mathf.Round(e.Exercise.GetSpawnPoint(1).Angle.y)));
    }

    [Fact]
    public void APalletShowsThePlaceholderOfItsTypeWithAnOutline()
    {
        var e = Start();
        e.Service.TMPalletsManager.AddOrModify(new TMPallet { Id = 3, Name = "P3" });
        var pallets = new GameObject("Pallets").AddComponent<TMLogSimPallets>();
        // Each pallet type's UI name becomes a dropdown option in list order, and each type
        // carries a placeholder object holding a TMSpecialComponents.
        foreach (var name in new[] { "Euro", "American" })
        {
            var placeholder = new GameObject(name);
            placeholder.AddComponent<TMSpecialComponents>();
            pallets.pallets.Add(new TMLogSimPallets.Pallet { palletNameUI = name, placeholderGO = placeholder });
        }
        var root = new GameObject("Pallet_3");
        var pallet = Item<TMPalletController>(root);
        var type = new GameObject("Type").AddComponent<TMP_Dropdown>();
        Machines.Set(pallet, "typeDropdown", type);
        Machines.Set(pallet, "logsimPallets", pallets);
        e.Sim.Container.Inject(pallet);
        pallet.InitItem();
        Assert.Equal(new[] { "Euro", "American" }, type.options.Select(o => o.text));
        // The panel object is child 0 of the controller's object. The clone of the type 0
        // placeholder, "Euro", is therefore expected at child 1.
        Assert.Equal("Euro(Clone)", pallet.transform.GetChild(1).name);

        type.value = 1;
        pallet.SetType();
        Assert.Equal(1, e.Exercise.GetPallet(3).Type);
        // After switching to type 1, exactly one shown component must belong to an "American"
        // object, and it must carry an OutlineTM. Null entries are skipped before the name is
        // read.
        var shown = pallet.transform.GetComponentsInChildren<TMSpecialComponents>().Where(c => c != null && c.gameObject.name.StartsWith("American"));
        Assert.NotNull(Assert.Single(shown).GetComponent<OutlineTM>());
    }

    [Fact]
    public void TheLocutionsPanelListsTheExercisesLocutionsAndDeletesThem()
    {
        var e = Start();
        e.Service.AddOrModifyExerciseLocution("welcome", "Hello");
        e.Service.AddOrModifyExerciseLocution("bye", "Goodbye");
        // The row template's children are alias, text and delete button in that order. The
        // assertions below use child indexes 0, 1 and 2 to reach them.
        var row = new GameObject("Row");
        new GameObject("Alias").AddComponent<TextMeshProUGUI>().transform.SetParent(row.transform);
        new GameObject("Text").AddComponent<TextMeshProUGUI>().transform.SetParent(row.transform);
        new GameObject("Delete").AddComponent<Button>().transform.SetParent(row.transform);
        var locutions = Panel<LocutionsController>("Locutions");
        locutions.LocutionPrefab = row;
        locutions.LocutionsContainer = new GameObject("Container").transform;
        locutions.LocutionsDialogInstance = new GameObject("Dialog");
        // Injection alone is expected to fill the container with one row per locution, named by
        // alias, in the order the locutions were added.
        e.Sim.Container.Inject(locutions);
        Assert.Equal(new[] { "welcome", "bye" }, Enumerable.Range(0, 2).Select(i => locutions.LocutionsContainer.GetChild(i).name));
        Assert.Equal("Hello", locutions.LocutionsContainer.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text);

        // Opening the dialog is expected to turn the mouse input map off.
        locutions.OpenLocutionsDialog();
        Assert.False(e.Maps.IsMapEnabled("Mouse"));
        // Pressing the first row's delete button removes "welcome" from the service and leaves
        // only "bye".
        locutions.LocutionsContainer.GetChild(0).GetChild(2).GetComponent<Button>().onClick.Invoke();
        Assert.Null(e.Service.GetLocution("welcome"));
        Assert.Equal("bye", e.Service.GetLocutions().Single().Alias);
    }

    [Fact]
    public void TheAddItemMenuOpensItsSubPanelsWhoseButtonsPlaceAnAssetAtTheMenu()
    {
        var e = Start();
        // The LogSim panel is a child of the add-item menu, so EnablePanelRecursively on the menu
        // at the end is expected to hide it too. Its single prefab yields a single button at child
        // 0 of its panel.
        var logSim = Panel<LogSimAssetsPanelController>("LogSimAssets", e.AddItem.transform);
        var crate = new GameObject("Crate");
        Machines.Set(logSim, "prefabs", new List<GameObject> { crate });
        Machines.Set(logSim, "buttonPrefab", new GameObject("Button", typeof(Button)));
        e.Sim.Container.Inject(logSim);
        var menu = Panel<MultiSubPanelsController>("Objects", e.AddItem.transform);
        menu.buttonPrefab = new GameObject("Button", typeof(Button));
        // The one sub-panel entry gives the menu one button, which is child 0 of its panel.
        menu.listToUse = new List<MultiSubPanelsController.SubPanel> { new MultiSubPanelsController.SubPanel { name = "locution_logsim", panel = logSim } };
        e.Sim.Container.Inject(menu);
        logSim.EnablePanel(false);
        // One frame passes before any button is pressed.
        EngineHost.RunFrames(1);

        // The menu's button hides the menu, shows the sub-panel and turns the camera's inputs off.
        menu.GetPanelTransform().GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.False(menu.PanelEnabled());
        Assert.True(logSim.PanelEnabled());
        Assert.False(e.Maps.IsMapEnabled("Keyboard"));

        // The new asset is placed at the add-item menu's position, and the scene call records it
        // with two decimals: (10.00, 0.00, 5.00). Placing it turns the keyboard and mouse maps
        // back on.
        e.AddItem.transform.position = new Vector3(10, 0, 5);
        logSim.GetPanelTransform().GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Create Crate LogSimAsset (10.00, 0.00, 5.00)", e.Scene.Calls.Single());
        Assert.True(e.Maps.IsMapEnabled("Keyboard") && e.Maps.IsMapEnabled("Mouse"));

        e.AddItem.EnablePanelRecursively(false);
        Assert.False(e.AddItem.PanelEnabled() || logSim.PanelEnabled());
    }

    [Fact]
    public void WhileAnItemsScriptPanelIsOpenClicksOnItemsAreIgnored()
    {
        var e = Start();
        var trigger = Trigger(e, new TMTrigger { Id = 1, Size = Vector3.one });
        trigger.EnablePanel(false);
        var scripts = new GameObject("Scripts").AddComponent<MojoItemController>();
        e.Sim.Container.Inject(scripts);

        // While the script panel is open, TryToShowOptionsPanel leaves the trigger's panel closed.
        // Closing the script panel turns the keyboard map back on, and the same call then opens
        // the panel.
        scripts.Open();
        trigger.TryToShowOptionsPanel();
        Assert.False(trigger.PanelEnabled());
        scripts.Close();
        Assert.True(e.Maps.IsMapEnabled("Keyboard"));
        trigger.TryToShowOptionsPanel();
        Assert.True(trigger.PanelEnabled());

        // With an item chosen in the add-item menu, a click places it instead, unless a gizmo is on.
        e.Scene.Selected = true;
        e.Scene.GizmoShowing = true;
        trigger.TryToShowOptionsPanel();
        Assert.Empty(e.Scene.Calls);
    }

    /// <summary>
    /// Stands in for the route being edited. Edit and Delete are only recorded, and the other
    /// properties keep whatever the panel writes, so the assertions can read them back.
    /// </summary>
    private sealed class Route : IRouteEditor
    {
        public readonly List<string> Calls = new List<string>();
        public string Name { get; set; } = "Bus line";
        public int LoopType { get; set; }
        public int Amount { get; set; }
        public float Frecuency { get; set; } = 30;
        public float Speed { get; set; } = 40;
        public void Edit() => Calls.Add("Edit");
        public void Delete() => Calls.Add("Delete");
    }

    [Fact]
    public void ATrafficRoutesPanelEditsTheRouteAndDeletesItOnConfirmation()
    {
        var e = Start();
        var panel = Panel<TrafficRoutePanelController>("TrafficRoute");
        foreach (var field in new[] { "propertiesPanel", "oneEntityRepeatPanel", "manyEntitiesRepeatPanel", "quantityPanel" })
        {
            var sub = new GameObject(field);
            sub.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 100);
            sub.transform.SetParent(panel.GetPanelTransform());
            Machines.Set(panel, field, sub);
        }
        foreach (var field in new[] { "frequencyInputField", "speedInputField", "nameInputField" })
            Machines.Set(panel, field, new GameObject(field).AddComponent<TMP_InputField>());
        Machines.Set(panel, "quantityButtonText", new GameObject("Quantity").AddComponent<TextMeshProUGUI>());
        Machines.Set(panel, "repetitionsButtonText", new GameObject("Repetitions").AddComponent<TextMeshProUGUI>());
        e.Sim.Container.Inject(panel);
        var route = new Route();

        // Open makes the panel the scene's item options panel. It fills the name and frequency
        // fields from the route and sets the two button labels to the locution keys shown.
        panel.Open(route);
        Assert.Same(panel, e.Scene.ItemOptionsPanel);
        Assert.Equal(("Bus line", "30", "locution_1627", "locution_1623"), (Get<TMP_InputField>(panel, "nameInputField").text, Get<TMP_InputField>(panel, "frequencyInputField").text, Get<TextMeshProUGUI>(panel, "quantityButtonText").text, Get<TextMeshProUGUI>(panel, "repetitionsButtonText").text));

        // SetEntityMode(1) sets Amount to 1. SetSpeed reads the speed field's text "60", and
        // SetRepetitions(2) sets LoopType to 2 and changes the repetitions label.
        panel.SetEntityMode(1);
        Get<TMP_InputField>(panel, "speedInputField").text = "60";
        panel.SetSpeed();
        panel.SetRepetitions(2);
        Assert.Equal((1, 60f, 2), (route.Amount, route.Speed, route.LoopType));
        Assert.Equal("locution_1622", Get<TextMeshProUGUI>(panel, "repetitionsButtonText").text);

        // Cancel leaves the route untouched. Only after a second popup and Confirm is Delete
        // called once and the dialog hidden.
        panel.ShowConfirmPopup();
        Assert.Equal("locution_1701", e.Dialog.Message.text);
        e.Dialog.CancelButton.onClick.Invoke();
        Assert.Empty(route.Calls);
        panel.ShowConfirmPopup();
        e.Dialog.ConfirmButton.onClick.Invoke();
        Assert.Equal(new[] { "Delete" }, route.Calls);
        Assert.False(e.Dialog.gameObject.activeSelf);
    }

    /// <summary>The TM product's scene (its editor in TrainingManager mode) on the base product, with the objects that scene() builds.</summary>
    private static Simulation LoadScene(string product, System.Action scene, string mode = "Simulation") =>
        Simulation.Start(scene, ("Product_Key", "TM"), ("Configuration_SimulatorMode", mode), ("Configuration_TMBaseProduct", product), ("Configuration_Country", "Default"),
            ("Orchestrator_Plugins", "TellaDor.Services.Orchestrator.Plugins.ITMLoaderPlugin,TellaDor.Services.Orchestrator.Plugins.IServicesLoaderPlugin"));

    [Fact]
    public void TheTrainingManagerSceneHidesItsTaggedObjectsAndOffersTheLogSimItemsForALogSimBaseProduct()
    {
        GameObject hidden = null, agx = null;
        // In TrainingManager mode with a LogSim base product, the object tagged DisabledInTM and
        // the object named AGXUnity.Simulation are expected to be deactivated. The menu is
        // expected to hide the asset button, show the LogSim asset and pallet buttons, and write a
        // single summary log line.
        var sim = LoadScene("LogSim", () =>
        {
            hidden = new GameObject("Barrier");
            hidden.AddComponent<MultiTag>().Tags.Add(Tags.DisabledInTM);
            agx = new GameObject("AGXUnity.Simulation");
        }, "TrainingManager");
        Assert.True(sim.Resolve<IOrchestrator>().OrchestratorReady);
        var menu = sim.Resolve<AddItemController>();
        Assert.False(hidden.activeSelf || agx.activeSelf || menu.AssetButton.activeSelf);
        Assert.True(menu.LogSimAssetButton.activeSelf && menu.PalletButton.activeSelf);
        Assert.Equal("TM loader plugin [LogSim]: hid Barrier, AGXUnity.Simulation, ExerciseProps, Assets; add-item menu offers LogSimAssets, Pallets", sim.Log.Single(l => l.StartsWith("TM loader")));
    }

    [Fact]
    public void ABaseProductWithDeformableMeshesShowsTheNativeTerrains()
    {
        TellaDor.Services.DeformableTerrains.UnityTerrainWrapper terrain = null;
        // Uses the default Simulation mode. A Machinery base product is expected to turn
        // ShowNativeTerrain back on for the terrain wrapper the scene created with it off.
        LoadScene("Machinery", () =>
        {
            terrain = new GameObject("Terrain", typeof(Terrain)).AddComponent<TellaDor.Services.DeformableTerrains.UnityTerrainWrapper>();
            terrain.ShowNativeTerrain = false;
        });
        Assert.True(terrain.ShowNativeTerrain);
    }

    /// <summary>
    /// Reports ready at once and ignores event subscriptions. Only camera additions and removals
    /// are recorded, by camera name.
    /// </summary>
    private sealed class Vegetation : IVegetationService
    {
        public readonly List<string> Calls = new List<string>();
        public string ServiceName => "Vegetation";
        public bool IsServiceReady => true;
        public event TellaDor.Services.Patterns.ServiceReady OnServiceReady { add { } remove { } }
        public event TellaDor.Services.Patterns.ServiceInitializationFailed OnServiceFailed { add { } remove { } }
        public void UpdateVegetationDistances(float vegetationDistance, float treeDistance, float billboardDistance) { }
        public void UpdateVegetationDensity(float treeDensity, float plantDensity, float grassDensity) { }
        public void AddCamera(Camera camera) => Calls.Add("Add " + camera.name);
        public void RemoveCamera(Camera camera) => Calls.Add("Remove " + camera.name);
    }

    [Fact]
    public void TheEditorsCameraIsBuiltFromItsTemplateStartsAndTogglesVegetationAndLayers()
    {
        var sim = Simulation.Start();
        var template = new GameObject("EditorCamera");
        template.AddComponent<FsmInjector>();
        template.AddComponent<TellaDor.Services.SimpleLogicCamera>();
        template.AddComponent<FlyCamera>();
        template.AddComponent<OrthoCamera>();
        // A culling mask of -1 has every layer bit set, and the final assertion starts from that
        // mask.
        template.AddComponent<Camera>().cullingMask = -1;
        var fsm = template.AddComponent<PlayMakerFSM>().Fsm;
        // The state machine moves from Idle to Fly on the "Start" event. This is how the test
        // checks that the service's Start reached the camera.
        fsm.AddState("Idle").Transitions.Add(new HutongGames.PlayMaker.FsmTransition { EventName = "Start", ToState = "Fly" });
        fsm.AddState("Fly");
        EngineHost.MakeAsset(template);
        // The fakes are bound in a sub-container, so the simulation's own container keeps its
        // bindings.
        var container = sim.Container.CreateSubContainer();
        var vegetation = new Vegetation();
        container.Bind<IVegetationService>().FromInstance(vegetation);
        container.Bind<IFactory<LogicCameraSetting, CamParams, ILogicCamera>>().FromInstance(new LogicCameraFactory(container, template, sim.Resolve<TellaDor.Services.VR.IGlobalVRService>()));
        var cameras = container.Instantiate<TrainingManagerEditorCameraService>();

        // InitializeInScene builds the main camera from the template through the bound factory. It
        // is then named "LogicCamera [EditorCamera]", the name the vegetation fake records.
        cameras.InitializeInScene(new TellaDor.Configuration.ExerciseConfiguration(new TellaDor.Configuration.ExerciseTemplate()));
        Assert.True(cameras.IsServiceReady);
        Assert.Equal("LogicCamera [EditorCamera]", cameras.MainCamera.name);
        cameras.Start();
        Assert.Equal("Fly", cameras.MainCamera.GetComponent<PlayMakerFSM>().ActiveStateName);
        cameras.UpdateCameraPosition(new Vector3(0, 50, 0));
        Assert.Equal(new Vector3(0, 50, 0), cameras.GetCamera().transform.position);

        // The vegetation starts on the camera: the first toggle takes it off, the next puts it back.
        cameras.ToggleVegetation();
        cameras.ToggleVegetation();
        Assert.Equal(new[] { "Remove LogicCamera [EditorCamera]", "Add LogicCamera [EditorCamera]" }, vegetation.Calls);
        cameras.ToggleCameraLayer("Water");
        // Toggling Water off clears only that layer's bit from the all-layers mask, giving ~(1 <<
        // layer).
        Assert.Equal(~(1 << LayerMask.NameToLayer("Water")), cameras.GetCamera().cullingMask);
    }
}
