// Training manager editor: the script (Mojo) panel saves, reads and checks an item's scripts.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TMPro;
using TrainingManager;
using TrainingManager.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MojoPanelTests
{
    /// <summary>
    /// Binds the editor services and a runtime dialog whose error title is Locution_error, then
    /// builds the script panel on an object named Trigger_3. That name becomes the prefix of the
    /// script file names, as in Trigger_3_OnEnter. It also builds a hidden info popup with title,
    /// message and icon, and returns the two tab input fields.
    /// </summary>
    private static (MojoPanelController panel, TMP_InputField onEnter, TMP_InputField onExit, InfoPopupController popup) Panel(Simulation sim, TrainingManagerEditorGlobalService editor)
    {
        sim.Container.Bind<ITrainingManagerEditorGlobalService>().FromInstance(editor);
        sim.Container.Bind<ITrainingManagerEditorSceneService>().FromInstance(new EditorScene());
        var dialog = new GameObject("Dialog").AddComponent<TMRuntimeDialog>();
        dialog.ErrorTitleText = "Locution_error";
        sim.Container.Bind<TMRuntimeDialog>().FromInstance(dialog);

        var go = new GameObject("Trigger_3");
        var panel = go.AddComponent<MojoPanelController>();
        var popup = new GameObject("Popup").AddComponent<InfoPopupController>();
        popup.Title = popup.gameObject.AddComponent<TextMeshProUGUI>();
        popup.Message = new GameObject("Message").AddComponent<TextMeshProUGUI>();
        popup.Icon = popup.gameObject.AddComponent<Image>();
        popup.gameObject.SetActive(false);
        // Creates a button and an input field named after the script method and adds the pair to
        // the panel's getTabs.
        TMP_InputField Tab(string method)
        {
            var button = new GameObject(method).AddComponent<Button>();
            var field = new GameObject(method + "Text").AddComponent<TMP_InputField>();
            panel.getTabs[button] = field;
            return field;
        }
        // The private tabs and popupController fields are set by reflection. The new tabs
        // dictionary is assigned before the two Tab calls add their entries.
        var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        typeof(MojoPanelController).GetField("tabs", flags).SetValue(panel, new MojoPanelController.ButtonTabDictionary());
        typeof(MojoPanelController).GetField("popupController", flags).SetValue(panel, popup);
        var onEnter = Tab("OnEnter");
        var onExit = Tab("OnExit");
        // Injection comes last, once the container holds the editor, scene and dialog bindings the
        // panel needs.
        sim.Container.Inject(panel);
        return (panel, onEnter, onExit, popup);
    }

    [Fact]
    public void TheScriptPanelWritesEachTabAsTheItemsScriptAndQueuesTheEmptyOnesForRemoval()
    {
        var sim = Simulation.Start();
        var editor = sim.Container.Instantiate<TrainingManagerEditorGlobalService>();
        editor.NewExercise();
        // A GUID in N format gives each run its own exercise folder under
        // StreamingAssets/TrainingManager.
        string folder = "MojoTest" + System.Guid.NewGuid().ToString("N");
        editor.ExercisePath = Application.streamingAssetsPath + "/TrainingManager/" + folder;
        var (panel, onEnter, onExit, popup) = Panel(sim, editor);
        try
        {
            onEnter.text = "Say(\"hello\")";
            var scripts = new List<TMScript>();
            // Only the tab with text produces a TMScript, carrying method OnEnter, file
            // Trigger_3_OnEnter and the folder name. Its text is written to
            // scripts/Trigger_3_OnEnter.ms. The empty OnExit tab's file name goes into
            // ScriptsToRemove.
            panel.SaveScripts(scripts);
            var script = Assert.Single(scripts);
            Assert.Equal(("OnEnter", "Trigger_3_OnEnter", folder), (script.MethodName, script.FileName, script.Folder));
            Assert.Equal("Say(\"hello\")", File.ReadAllText(editor.ExercisePath + "/scripts/Trigger_3_OnEnter.ms"));
            Assert.Equal(new[] { "Trigger_3_OnExit" }, editor.ScriptsToRemove);

            // The tab is cleared so that ReadScripts can be seen refilling it from the saved file.
            onEnter.text = "";
            panel.ReadScripts(scripts);
            Assert.Equal("Say(\"hello\")", onEnter.text);
            Assert.True(panel.IsScriptsCodeOk());

            // The OnExit text leaves a parenthesis and a brace unclosed, so the check fails.
            // Validation then shows the popup with the dialog's error title and a message naming
            // the OnExit tab.
            onExit.text = "If(speed > 3 {\n Stop()\n";
            Assert.False(panel.IsScriptsCodeOk());
            panel.ValidateScriptsInTabs();
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal("Locution_error", popup.Title.text);
            Assert.Contains("OnExit:", popup.Message.text);
        }
        finally
        {
            // The test's exercise folder is always deleted. The TrainingManager folder above it is
            // removed only if nothing else is left in it.
            if (Directory.Exists(editor.ExercisePath)) Directory.Delete(editor.ExercisePath, true);
            var root = Path.GetDirectoryName(editor.ExercisePath);
            if (!Directory.EnumerateFileSystemEntries(root).Any()) Directory.Delete(root);
        }
    }
}
