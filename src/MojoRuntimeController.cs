/*
 * Binds the shared script-panel operations to the exercise's runtime scripts. It saves into
 * RuntimeScripts, restores from the runtime scripts manager, and names files after this panel's
 * GameObject.
 */
using MojoSharp.IO;
using MojoSharp.Parseator.Report;
using Rewired;
using TellaDor.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MojoRuntimeController : MojoPanelController
{
    public void SaveScripts() => SaveScripts(tmGlobalService.Exercise.TrainingManagerExercise.RuntimeScripts);
    public void Restore() => ReadScripts(tmGlobalService.TMRuntimeScriptsManager.GetItems());
    
    public void Validate() => ValidateScriptsInDisk();
    
    public void OpenWithNotepad() => OpenWithNotepad(gameObject.name);
    
    
    public void Refresh() => Refresh(gameObject.name);
}
