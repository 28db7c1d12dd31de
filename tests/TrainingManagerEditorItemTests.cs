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

public class TrainingManagerEditorItemTests
{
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

    private static void Set(object target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
            if (info != null) { info.SetValue(target, value); return; }
        }
        throw new System.ArgumentException(field);
    }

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
        Set(controller, "panel", panel);
        return controller;
    }

    private static Toggle Toggle(string name)
    {
        var go = new GameObject(name);
        var toggle = go.AddComponent<Toggle>();
        var background = go.AddComponent<ItemToggleController>();
        Set(background, "toggle", toggle);
        Set(background, "background", go.AddComponent<Image>());
        return toggle;
    }

    private static Editor Start()
    {
        var e = new Editor { Sim = Simulation.Start() };
        var container = e.Sim.Container;
        e.Service = container.Instantiate<TrainingManagerEditorGlobalService>();
        e.Service.NewExercise();
        container.Bind<ITrainingManagerEditorGlobalService>().FromInstance(e.Service);
        container.Bind<ITrainingManagerEditorSceneService>().FromInstance(e.Scene);
        e.Dialog = new GameObject("Dialog").AddComponent<TMRuntimeDialog>();
        e.Dialog.Title = e.Dialog.gameObject.AddComponent<TextMeshProUGUI>();
        e.Dialog.Message = new GameObject("Message").AddComponent<TextMeshProUGUI>();
        e.Dialog.ConfirmButton = new GameObject("Ok").AddComponent<Button>();
        e.Dialog.CancelButton = new GameObject("Cancel").AddComponent<Button>();
        container.Bind<TMRuntimeDialog>().FromInstance(e.Dialog);
        e.Menu = new GameObject("Menu").AddComponent<TMRuntimeMenu>();
        Set(e.Menu, "objectsPanel", new GameObject("Objects"));
        container.Bind<TMRuntimeMenu>().FromInstance(e.Menu);
        e.AddItem = Panel<AddItemController>("AddItem");
        container.Bind<AddItemController>().FromInstance(e.AddItem);
        container.Inject(e.Dialog);
        container.Inject(e.Menu);
        container.Inject(e.AddItem);
        return e;
    }

    /// <summary>An item's option panel under the item's object, with its name fields.</summary>
    private static T Item<T>(GameObject item) where T : ItemController
    {
        var controller = Panel<T>(item.name, item.transform);
        Set(controller, "internVariable", new GameObject("Name").AddComponent<TMP_InputField>());
        Set(controller, "nameDisplay", new GameObject("NameDisplay").AddComponent<TextMeshProUGUI>());
        Set(controller, "editSubpanel", new GameObject("Edit").AddComponent<RectTransform>());
        return controller;
    }

    private static TMP_Dropdown Dropdown(params string[] options)
    {
        var dropdown = new GameObject("Dropdown").AddComponent<TMP_Dropdown>();
        dropdown.AddOptions(options.ToList());
        return dropdown;
    }

    private static Color HaloColor(TriggerController trigger) => trigger.transform.Find(NameTemplates.tm_string_halo).GetComponent<MeshRenderer>().material.color;

    private static TriggerController Trigger(Editor e, TMTrigger record)
    {
        e.Service.TMTriggersManager.AddOrModify(record);
        var root = new GameObject("Trigger_" + record.Id);
        var trigger = root.AddComponent<TriggerController>();
        root.AddComponent<Canvas>();
        var panel = new GameObject("Panel");
        panel.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 200);
        panel.transform.SetParent(root.transform);
        Set(trigger, "panel", panel);
        Set(trigger, "internVariable", new GameObject("Name").AddComponent<TMP_InputField>());
        Set(trigger, "nameDisplay", new GameObject("NameDisplay").AddComponent<TextMeshProUGUI>());
        Set(trigger, "iconCanvas", new GameObject("Icon").AddComponent<Canvas>());
        Set(trigger, "iconCanvasRaycaster", new GameObject("IconRaycaster").AddComponent<GraphicRaycaster>());
        var halos = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            var halo = new GameObject("Halo" + i);
            halo.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            halos.Add(halo);
        }
        Set(trigger, "Halos", halos);
        Set(trigger, "haloTypeDropdown", Dropdown("Cylinder", "Box", "Sphere", "Stop"));
        Set(trigger, "enableToggle", Toggle("Enabled"));
        Set(trigger, "visibleToggle", Toggle("Visible"));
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
        Assert.Equal(new Vector3(2, 1, 2), trigger.transform.Find("halo").localScale);
        Assert.Equal(new Color32(0, 253, 185, 255), (Color32)HaloColor(trigger));

        Input.mousePosition = new Vector3(1800, 100, 0);
        trigger.gameObject.AddComponent<ShowOptionsPanelOnClick>().OnPointerClick(new PointerEventData(null) { button = PointerEventData.InputButton.Left });
        Assert.Same(trigger, e.Scene.ItemOptionsPanel);
        Assert.True(trigger.PanelEnabled());
        Assert.Equal(new Vector3(1500, 300, 0), trigger.GetPanelTransform().position);
        Assert.Equal("Gate", trigger.InternVariable);
        Assert.False(e.Maps.IsMapEnabled("Keyboard"));

        Get<Toggle>(trigger, "visibleToggle").isOn = false;
        trigger.SetVisible();
        Assert.False(e.Exercise.GetTrigger(4).Visible);
        Assert.Equal(0.25f, HaloColor(trigger).a);

        trigger.ShowScaleGizmo();
        trigger.transform.Find("halo").localScale = new Vector3(5, 1, 5);
        trigger.ScaleItem();
        Assert.Equal(new[] { "Scale halo" }, e.Scene.Calls);
        Assert.Equal(new Vector3(5, 1, 5), e.Exercise.GetTrigger(4).Size);
    }
}
