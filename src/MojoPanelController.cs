/*
 * Manages script editor tabs, each a Button paired with a TMP_InputField, and moves their text
 * between the UI, script files in the exercise folder and TrainingManager.TMScript lists. Tab
 * button names act as script method names and file-name suffixes, so saving, reading, opening and
 * refreshing all match files to tabs through Button.name. Validation runs ParseReporter over
 * either on-disk scripts or the tabs' current text and reports through the popup controller; a
 * success popup closes itself after one second. Construct must run through injection before
 * saving, reading or reporting, since those read the global service.
 */
using MojoSharp.IO;
using MojoSharp.Parseator.Report;
using Rewired;
using TellaDor.Services;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using TMPro;
using TrainingManager.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class MojoPanelController : MonoBehaviour
{
    /// <summary>
    /// Maps each tab button to the input field it shows. The button's GameObject name is the script
    /// method name.
    /// </summary>
    [SerializeField] private ButtonTabDictionary tabs;
    [SerializeField] private TrainingManager.UI.InfoPopupController popupController;

    [System.Serializable]
    public class ButtonTabDictionary : Leap.Unity.SerializableDictionary<Button, TMP_InputField> { }

    /// <summary>
    /// Protected so subclasses can reach the exercise's script lists and managers; null if the
    /// injected service is another implementation.
    /// </summary>
    protected TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService tmGlobalService;
    private TMRuntimeDialog tmRuntimeDialog;
    private ITrainingManagerEditorSceneService tmSceneService;

    public ButtonTabDictionary getTabs {
        get { return tabs; }
    }

    [Inject]
    void Construct(ITrainingManagerEditorGlobalService tmGlobalService, TMRuntimeDialog tmRuntimeDialog, ITrainingManagerEditorSceneService tmSceneService)
    {
        this.tmGlobalService = tmGlobalService as TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService;
        this.tmRuntimeDialog = tmRuntimeDialog;
        this.tmSceneService = tmSceneService;
    }

    /// <summary>
    /// Enables every other tab button and hides its field, then disables the chosen button and
    /// shows its field. This leaves the chosen tab as the only visible editor.
    /// </summary>
    public void SwitchTab(Button newTabButton)
    {
        foreach (var tab in tabs)
        {
            if (tab.Key != newTabButton)
            {
                tab.Key.interactable = true;
                tab.Value.gameObject.SetActive(false);
            }
        }
        newTabButton.interactable = false;
        tabs[newTabButton].gameObject.SetActive(true);
    }

    public void SaveScripts(List<TrainingManager.TMScript> tmScriptList, string itemName = null)
    {
        foreach (var tab in tabs)
        {
            var text = tab.Value.text;
            var fileName = tab.Key.name;
            // Example: itemName "Pallet_3" and tab "OnStart" give Pallet_3_OnStart. Without
            // itemName, this panel's own GameObject name is the prefix.
            var generatedScriptName = (itemName == null)? $"{this.gameObject.name}_{fileName}" : $"{itemName}_{fileName}";
            // Only the last segment of the exercise path is passed to FileIO as the folder.
            var exerciseFolderName = Path.GetFileName(tmGlobalService.ExercisePath);

            var tmScript = new TrainingManager.TMScript { MethodName = fileName, FileName = generatedScriptName, Folder = exerciseFolderName };

            // A non-empty tab is written and kept in the list. An empty tab drops its entry and
            // queues its file name for removal with the global service.
            if (text != string.Empty)
            {
                tmScriptList.AddWithCheck(tmScript);
                FileIO.WriteScript(text, exerciseFolderName, generatedScriptName);
            }
            else
            {
                tmScriptList.RemoveWithCheck(tmScript);
                tmGlobalService.AddScriptToRemove(generatedScriptName);
            }
        }
    }

    /// <summary>
    /// Reads each stored script's file and copies it into every tab whose button name equals the
    /// script's MethodName. Scripts with no matching tab are read but ignored, and tabs with no
    /// script keep their text.
    /// </summary>
    public void ReadScripts(List<TrainingManager.TMScript> tmScriptList)
    {
        foreach (var tmScript in tmScriptList)
        {
            var exerciseFolderName = Path.GetFileName(tmGlobalService.ExercisePath);
            string content = FileIO.ReadScript(exerciseFolderName, tmScript.FileName);
            foreach (var tab in tabs)
            {
                if (tab.Key.name == tmScript.MethodName)
                {
                    tab.Value.text = content;
                }
            }
            
        }
    }

    /// <summary>
    /// Collects parse errors for each listed script, read from its own Folder. An empty message
    /// means no errors and selects the success popup.
    /// </summary>
    public void Validate(List<TrainingManager.TMScript> scriptList)
    {
        var errorMessage = string.Empty;
        foreach (var tmScript in scriptList)
        {
            string content = FileIO.ReadScript(tmScript.Folder, tmScript.FileName);
            var errorList = ParseReporter.Report(content).GetAllErrors();

            if(errorList.Count > 0)
            {
                // Each failing file adds a block made of its file name and a colon, one line per
                // error, and a trailing newline.
                errorMessage += "\n" + tmScript.FileName + ":\n";
                foreach (ParseError parseError in errorList)
                {
                    errorMessage += "\n" + parseError.ToString();
                }
                errorMessage += "\n";
            }
        }
        ShowValidationPanel(errorMessage != string.Empty, errorMessage);
    }

    public void ValidateScriptsInDisk()
    {
        var scriptList = new List<TrainingManager.TMScript>();
        // Runtime and user-vehicle scripts are checked together, whichever panel triggered
        // validation.
        scriptList.AddRange(tmGlobalService.Exercise.TrainingManagerExercise.RuntimeScripts);
        scriptList.AddRange(tmGlobalService.Exercise.TrainingManagerExercise.UserVehicleScripts);

        Validate(scriptList);
    }

    /// <summary>
    /// An error popup stays open. The success popup has an empty body and is dismissed by
    /// ClosePopUpInSeconds.
    /// </summary>
    private void ShowValidationPanel(bool errorsFound, string errorList = "")
    {
        if (errorsFound)
        {
            var localized_error = tmGlobalService.Localization.Get(tmRuntimeDialog.ErrorTitleText);
            popupController.ShowPopup(localized_error, errorList, "", tmRuntimeDialog.ErrorColor, tmRuntimeDialog.ErrorSprite);
        } else
        {
            var localized_ok = tmGlobalService.Localization.Get(tmRuntimeDialog.OkTitleText);
            popupController.ShowPopup(localized_ok, "", "", tmRuntimeDialog.OkColor, tmRuntimeDialog.OkSprite);
            StartCoroutine(ClosePopUpInSeconds(1));
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so while Time.timeScale is 0 the popup stays open.
    /// </summary>
    IEnumerator ClosePopUpInSeconds(int sec)
    {
        yield return new WaitForSeconds(sec);
        popupController.ClosePopup();
    }

    /// <summary>
    /// Builds the same report as Validate from the unsaved text of each non-empty tab, labelled by
    /// tab name instead of file name.
    /// </summary>
    public void ValidateScriptsInTabs()
    {
        var errorMessage = string.Empty;
        foreach (var tab in tabs)
        {
            var text = tab.Value.text;
            if (text != string.Empty)
            {
                var errorList = ParseReporter.Report(text).GetAllErrors();

                if(errorList.Count > 0)
                {
                    errorMessage += "\n" + tab.Key.name + ":\n";
                    foreach (ParseError parseError in errorList)
                        errorMessage += "\n" + parseError.ToString();
                    errorMessage += "\n";
                }
            }
        }
        ShowValidationPanel(errorMessage != string.Empty, errorMessage);
    }

    /// <summary>
    /// Checks without any popup. Returns false at the first non-empty tab with a parse error, and
    /// true when every tab is empty or parses cleanly.
    /// </summary>
    public bool IsScriptsCodeOk()
    {
        foreach (var tab in tabs)
        {
            var text = tab.Value.text;
            if (text != string.Empty)
            {
                var errorList = ParseReporter.Report(text).GetAllErrors();
                if (errorList.Count > 0)
                    return false;
            }
        } 
        return true;
    }

    /// <summary>
    /// Only visible tabs are opened. Their file scripts/itemName_tab.ms must already exist;
    /// otherwise an error popup asks the user to add content and save first.
    /// </summary>
    public void OpenWithNotepad(string itemName)
    {
        var exercisePath = tmGlobalService.ExercisePath;
        var scriptsFolder = $"{exercisePath}/scripts";
        foreach (var tab in tabs)
        {
            if (tab.Value.gameObject.activeSelf)
            {
                var fileName = tab.Key.name;
                var script = $"{scriptsFolder}/{itemName}_{fileName}.ms";
                if (!File.Exists(script))
                {
                    popupController.ShowPopup(unsavedScriptTitle, unsavedScriptDescription, "", tmRuntimeDialog.ErrorColor, tmRuntimeDialog.ErrorSprite);
                    continue;
                }
                // The scene service receives the file path and the tab's field before the editor
                // is launched.
                tmSceneService.StartCheckingHash(script ,tab.Value);
                // Quotes keep a path with spaces as one command-line argument.
                script = $"\"{script}\"";
                try
                {
                    // Process.Start throws Win32Exception when the executable can't be found, and
                    // the catch then falls back to notepad.exe.
                    Process.Start("notepad++.exe", script);
                }
                catch (Win32Exception) // NPP not installed
                {
                    Process.Start("notepad.exe", script);
                }
            }
        }
    }

    private const string unsavedScriptTitle = "The file does not exist";
    private const string unsavedScriptDescription = "The file you are trying to open with an external text editor does not exist. To create it, please add some content to the script and save the exercise.";


    /// <summary>
    /// Reloads only the first visible tab from scripts/itemName_tab.ms under the exercise path,
    /// using the FileIO.ReadScript overload that takes a full path.
    /// </summary>
    public void Refresh(string itemName)
    {
        foreach (var tab in tabs)
        {
            if (tab.Value.gameObject.activeSelf)
            {
                var exercisePath = tmGlobalService.ExercisePath;
                var scriptsFolder = exercisePath + "/scripts";
                var fileName = tab.Key.name;
                var script = scriptsFolder + "/" + itemName + "_" + fileName + ".ms";
                tab.Value.text = FileIO.ReadScript(script);

                break;
            }
        }
    }
}
