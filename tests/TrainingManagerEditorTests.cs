// Training manager editor: the exercise wizard's title, description and parameter pages over the editor's exercise.
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TMPro;
using TrainingManager.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Wires the wizard's pages by hand onto plain game objects in a bare simulation and checks what
/// they write to the editor's exercise and what they show. Each test makes its own editor service
/// through the container and binds that instance to the editor interface, so every injected page
/// uses it. Pages are built inactive, given their references, some private ones set by reflection,
/// injected, and only then activated, so their start-up code sees a full set. The tests cover title
/// and description locutions, parameters from toggles and from a loaded exercise, evaluation modes,
/// and the summary's texts and rows as goals and infractions change.
/// </summary>
public class TrainingManagerEditorTests
{
    /// <summary>
    /// Adds the component and injects it by hand, since AddComponent alone leaves the container's
    /// members unfilled.
    /// </summary>
    private static T Page<T>(Simulation sim, GameObject page) where T : Component
    {
        var component = page.AddComponent<T>();
        sim.Container.Inject(component);
        return component;
    }

    [Fact]
    public void TheWizardStoresTheTitleAndDescriptionAsLocutionsAndAsksForTheMissingOnes()
    {
        var sim = Simulation.Start();
        var editor = sim.Container.Instantiate<TrainingManagerEditorGlobalService>();
        sim.Container.Bind<ITrainingManagerEditorGlobalService>().FromInstance(editor);

        var page = new GameObject("GeneralPage");
        // Kept inactive so the controller added below runs its start-up code only when activated,
        // after its fields are set.
        page.SetActive(false);
        var dialog = new GameObject("Dialog").AddComponent<TMRuntimeDialog>();
        dialog.Title = dialog.gameObject.AddComponent<TextMeshProUGUI>();
        dialog.Message = new GameObject("Message").AddComponent<TextMeshProUGUI>();
        dialog.Icon = dialog.gameObject.AddComponent<Image>();
        sim.Container.Inject(dialog);
        // The dialog starts hidden; its being shown is how a failed check is seen.
        dialog.gameObject.SetActive(false);
        var timer = Page<TimerController>(sim, new GameObject("Timer"));
        timer.TimerToggle = timer.gameObject.AddComponent<Toggle>();
        var general = page.AddComponent<GlobalExerciseParamsController>();
        general.TitleInputField = new GameObject("Title").AddComponent<TMP_InputField>();
        general.DescriptionInputField = new GameObject("Description").AddComponent<TMP_InputField>();
        general.TitleVariableText = new GameObject("TitleKey").AddComponent<TextMeshProUGUI>();
        general.DescriptionVariableText = new GameObject("DescriptionKey").AddComponent<TextMeshProUGUI>();
        general.Timer = timer;
        general.PreviewImage = new GameObject("Preview").AddComponent<Image>();
        general.PreviewImagePlaceholder = new GameObject("Placeholder");
        // runtimeDialog is private, so it is set by reflection.
        typeof(GlobalExerciseParamsController).GetField("runtimeDialog", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(general, dialog);
        sim.Container.Inject(general);
        page.SetActive(true);
        // Activation shows the title's locution key, main_title.
        Assert.Equal("main_title", general.TitleVariableText.text);

        // A new exercise gives the title the key main_title with an empty text and leaves the
        // timer toggle off.
        editor.NewExercise();
        Assert.Equal("main_title", editor.Title);
        Assert.Equal("", editor.GetLocution("main_title").Text);
        Assert.False(timer.TimerToggle.isOn);

        // The surrounding spaces and the two trailing dots are dropped, so " Test drive.. " is
        // stored as "Test drive".
        general.TitleInputField.text = " Test drive.. ";
        // The description is still empty, so the check fails and shows the dialog with its missing
        // key at the end of the message.
        Assert.False(general.CheckRequiredFields());
        Assert.Equal("Test drive", editor.GetLocution("main_title").Text);
        Assert.True(dialog.gameObject.activeSelf);
        Assert.EndsWith(" Locution_1188.", dialog.Message.text);

        general.DescriptionInputField.text = "Park the truck";
        // With both filled the check passes and the description is stored under main_desc.
        Assert.True(general.CheckRequiredFields());
        Assert.Equal("Park the truck", editor.GetLocution("main_desc").Text);
    }

    [Fact]
    public void StaticTogglesAndEvaluationModesAreWrittenToTheExercise()
    {
        var sim = Simulation.Start();
        var editor = sim.Container.Instantiate<TrainingManagerEditorGlobalService>();
        sim.Container.Bind<ITrainingManagerEditorGlobalService>().FromInstance(editor);
        editor.NewExercise();

        var go = new GameObject("Rain");
        go.AddComponent<Toggle>();
        var toggle = Page<StaticExerciseToggle>(sim, go);
        // ParamName is the exercise parameter this toggle writes.
        toggle.ParamName = "RAIN";
        // On then off leaves one RAIN parameter whose value and only listed value are DEACTIVATE,
        // so each toggle replaces the earlier state rather than adding to it.
        toggle.HandleToggleEvent(true);
        toggle.HandleToggleEvent(false);
        var rain = Assert.Single(editor.Exercise.Parameters);
        Assert.Equal("DEACTIVATE", rain.value);
        Assert.Equal(new[] { "DEACTIVATE" }, rain.values);

        // With false each value is appended, so Truck then Bus give the list Truck, Bus.
        editor.AddExerciseParam("VEHICLES", "Truck", false);
        editor.AddExerciseParam("VEHICLES", "Bus", false);
        Assert.Equal(new[] { "Truck", "Bus" }, editor.Exercise.Parameters.Single(p => p.key == "VEHICLES").values);

        // The loaded exercise's parameter sets its toggle.
        var loaded = new TellaDor.Configuration.ExerciseTemplate { Parameters = new[] { new TellaDor.Configuration.Param { key = "rain", value = "activate" } } };
        // The key and value are lower case, yet they switch the RAIN toggle on, so loading matches
        // them without regard to case.
        editor.LoadExercise(loaded, new TrainingManager.TMExerciseLocutions());
        Assert.True(go.GetComponent<Toggle>().isOn);

        // The flags go to the loaded exercise, which replaced the one that held VEHICLES, so that
        // parameter is no longer found.
        editor.SetTrainingManagerEvaluationMode(true, false, true);
        Assert.True(loaded.TrainingManagerExercise.EvaluationModeObjetives);
        Assert.False(loaded.TrainingManagerExercise.EvaluationModePoints);
        Assert.Null(editor.GetParamValues("VEHICLES"));
    }

    /// <summary>
    /// Makes a text object, at the scene root when no parent is given.
    /// </summary>
    private static TextMeshProUGUI Text(string name, Transform parent = null, string text = "")
    {
        var t = new GameObject(name).AddComponent<TextMeshProUGUI>();
        t.transform.SetParent(parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// Makes a switched-on toggle with an ExerciseToggle whose label text is the option's name.
    /// </summary>
    private static Toggle Option(string label, Transform parent)
    {
        var toggle = new GameObject(label).AddComponent<Toggle>();
        toggle.transform.SetParent(parent);
        toggle.isOn = true;
        toggle.gameObject.AddComponent<ExerciseToggle>().Label = Text("Label", toggle.transform, label);
        return toggle;
    }

    [Fact]
    public void TheSummaryShowsTheExercisesSettingsGoalsAndInfractionsAsTheyChange()
    {
        var sim = Simulation.Start();
        var editor = sim.Container.Instantiate<TrainingManagerEditorGlobalService>();
        sim.Container.Bind<ITrainingManagerEditorGlobalService>().FromInstance(editor);
        editor.NewExercise();
        // A time of 150 is shown below as "2" followed by a locution key.
        editor.Exercise.ExerciseTime = 150;

        var page = new GameObject("Summary");
        // Inactive until every private field is set and the page is injected, so enabling sees all
        // references.
        page.SetActive(false);
        var summary = page.AddComponent<SummaryPanelController>();
        // The summary's references are private fields, so they are set by reflection.
        void Set(string field, object value) => typeof(SummaryPanelController).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(summary, value);
        foreach (var field in new[] { "summaryTitleText", "summaryDescriptionText", "summaryTimerText", "advancedConfigText" })
            Set(field, Text(field));
        Set("titleText", Text("Title", null, "Parking"));
        Set("descriptionText", Text("Description", null, "Park the truck"));
        // Maps each toggle group to the text its line is written to; RAIN's only option is Heavy
        // and SPAWN_POINT's is 1.
        var groups = new SummaryPanelController.ToggleSummaryDictionary();
        foreach (var (param, title) in new[] { ("SPAWN_POINT", "Spawn point"), ("RAIN", "Rain") })
        {
            var group = new GameObject(param).AddComponent<ToggleGroupController>();
            group.ParamToPopulate = param;
            group.TitleText = Text("Title", group.transform, title);
            group.OnToggleValueChanged = new ToggleGroupEvent();
            group.Options.Add(Option(param == "RAIN" ? "Heavy" : "1", group.transform));
            groups.Add(group, Text(param + "Summary"));
        }
        Set("ToggleGroupDict", groups);
        // The advanced group's options live under ChildPanel, and both ABS and ESP start switched
        // on.
        var advanced = new GameObject("Advanced").AddComponent<AdvancedVehicleConfig>();
        advanced.TitleText = Text("Title", advanced.transform, "Aids");
        advanced.ChildPanel = new GameObject("Options");
        var abs = Option("ABS", advanced.ChildPanel.transform);
        Option("ESP", advanced.ChildPanel.transform);
        Set("advancedConfigGroup", advanced);
        var row = new GameObject("Row").AddComponent<GoalSummaryController>();
        row.Title = Text("Title", row.transform);
        row.Repetitions = Text("Repetitions", row.transform);
        // One row object serves as the prefab for both goal and infraction rows.
        Set("goalSummaryPrefab", row.gameObject);
        Set("infractionSummaryPrefab", row.gameObject);
        var goalsSection = new GameObject("GoalsSection");
        var infractionsSection = new GameObject("InfractionsSection");
        foreach (var (field, section) in new[] { ("goalsParent", goalsSection), ("infractionsParent", infractionsSection) })
        {
            var parent = new GameObject(field);
            parent.transform.SetParent(section.transform);
            // Each section starts inactive; the summary turns it on while it has rows.
            section.SetActive(false);
            Set(field, parent);
        }
        var goals = new GameObject("Goals").AddComponent<GoalsConfigController>();
        var infractions = new GameObject("Infractions").AddComponent<InfractionsConfigController>();
        Set("goalsController", goals);
        Set("infractionsController", infractions);
        var goal = new GameObject("Goal").AddComponent<GoalConfController>();
        goal.Title = Text("Title", goal.transform, "Park in bay 3");
        goal.Repetitions = new GameObject("Repetitions").AddComponent<TMP_InputField>();
        goal.Repetitions.text = "2";
        // The goal is edited before the page is enabled, so the summary must list it on enable
        // too.
        goals.EditGoal(goal.gameObject);
        sim.Container.Inject(summary);
        page.SetActive(true);

        // Only the groups whose parameter the product's first exercise has are summed up.
        Assert.Equal(("Parking", "2 locution_1579"), (Get(summary, "summaryTitleText"), Get(summary, "summaryTimerText")));
        // The group title is upper case with the underscore as a space, between colour tags,
        // followed by the chosen option and a full stop.
        Assert.Equal("<color=#007DBA>SPAWN POINT: <color=#424242>1.", groups.Values.First().text);
        // RAIN's line is hidden.
        Assert.False(groups.Values.Last().gameObject.activeSelf);
        Assert.Equal("<color=#007DBA>AIDS: <color=#424242>ABS, ESP.", Get(summary, "advancedConfigText"));
        abs.isOn = false;
        // The group's event is raised by hand after ABS is switched off, which refreshes the text
        // to ESP alone.
        advanced.OnToggleValueChanged.Invoke(advanced);
        Assert.Equal("<color=#007DBA>AIDS: <color=#424242>ESP.", Get(summary, "advancedConfigText"));

        var goalRows = Get<GameObject>(summary, "goalsParent").transform;
        Assert.True(goalsSection.activeSelf);
        goal.Repetitions.text = "5";
        // Editing the same goal again updates its existing row instead of adding one, so child 0
        // now shows 5.
        goals.EditGoal(goal.gameObject);
        Assert.Equal(("Park in bay 3", "5"), (goalRows.GetChild(0).GetComponent<GoalSummaryController>().Title.text, goalRows.GetChild(0).GetComponent<GoalSummaryController>().Repetitions.text));
        // Deleting the only goal hides the goals section again.
        goals.DeleteGoal(goal.gameObject);
        Assert.False(goalsSection.activeSelf);

        var infraction = new GameObject("Infraction").AddComponent<InfractionConfController>();
        infraction.InfractionDropdown = new GameObject("Dropdown").AddComponent<TMP_Dropdown>();
        infraction.InfractionDropdown.AddOptions(new System.Collections.Generic.List<string> { "Speeding", "Red light" });
        // Value 1 picks the second option, so the row's title is Red light.
        infraction.InfractionDropdown.value = 1;
        infraction.Points = new GameObject("Points").AddComponent<TMP_InputField>();
        infraction.Points.text = "10";
        infractions.EditInfraction(infraction.gameObject);
        Assert.True(infractionsSection.activeSelf);
        var infractionRow = Get<GameObject>(summary, "infractionsParent").GetComponentInChildren<GoalSummaryController>();
        Assert.Equal(("Red light", "10"), (infractionRow.Title.text, infractionRow.Repetitions.text));
    }

    private static string Get(SummaryPanelController summary, string field) => Get<TextMeshProUGUI>(summary, field).text;
    /// <summary>
    /// Reads a private field of the summary by reflection.
    /// </summary>
    private static T Get<T>(SummaryPanelController summary, string field) => (T)typeof(SummaryPanelController).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(summary);
}
