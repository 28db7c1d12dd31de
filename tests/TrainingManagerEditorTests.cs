// Training manager editor: the exercise wizard's title, description and parameter pages over the editor's exercise.
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TMPro;
using TrainingManager.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrainingManagerEditorTests
{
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
        page.SetActive(false);
        var dialog = new GameObject("Dialog").AddComponent<TMRuntimeDialog>();
        dialog.Title = dialog.gameObject.AddComponent<TextMeshProUGUI>();
        dialog.Message = new GameObject("Message").AddComponent<TextMeshProUGUI>();
        dialog.Icon = dialog.gameObject.AddComponent<Image>();
        sim.Container.Inject(dialog);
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
        typeof(GlobalExerciseParamsController).GetField("runtimeDialog", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(general, dialog);
        sim.Container.Inject(general);
        page.SetActive(true);
        Assert.Equal("main_title", general.TitleVariableText.text);

        editor.NewExercise();
        Assert.Equal("main_title", editor.Title);
        Assert.Equal("", editor.GetLocution("main_title").Text);
        Assert.False(timer.TimerToggle.isOn);

        general.TitleInputField.text = " Test drive.. ";
        Assert.False(general.CheckRequiredFields());
        Assert.Equal("Test drive", editor.GetLocution("main_title").Text);
        Assert.True(dialog.gameObject.activeSelf);
        Assert.EndsWith(" Locution_1188.", dialog.Message.text);

        general.DescriptionInputField.text = "Park the truck";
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
        toggle.ParamName = "RAIN";
        toggle.HandleToggleEvent(true);
        toggle.HandleToggleEvent(false);
        var rain = Assert.Single(editor.Exercise.Parameters);
        Assert.Equal("DEACTIVATE", rain.value);
        Assert.Equal(new[] { "DEACTIVATE" }, rain.values);

        editor.AddExerciseParam("VEHICLES", "Truck", false);
        editor.AddExerciseParam("VEHICLES", "Bus", false);
        Assert.Equal(new[] { "Truck", "Bus" }, editor.Exercise.Parameters.Single(p => p.key == "VEHICLES").values);

        // The loaded exercise's parameter sets its toggle.
        var loaded = new TellaDor.Configuration.ExerciseTemplate { Parameters = new[] { new TellaDor.Configuration.Param { key = "rain", value = "activate" } } };
        editor.LoadExercise(loaded, new TrainingManager.TMExerciseLocutions());
        Assert.True(go.GetComponent<Toggle>().isOn);

        editor.SetTrainingManagerEvaluationMode(true, false, true);
        Assert.True(loaded.TrainingManagerExercise.EvaluationModeObjetives);
        Assert.False(loaded.TrainingManagerExercise.EvaluationModePoints);
        Assert.Null(editor.GetParamValues("VEHICLES"));
    }
}
