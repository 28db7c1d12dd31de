/*
 * Binds the shared script-panel operations to the user vehicle's scripts. It saves into
 * UserVehicleScripts, restores from its manager, and names files after this GameObject.
 */
using MojoSharp.IO;
using MojoSharp.Parseator.Report;
using Rewired;
using TellaDor.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MojoUserVehicleController : MojoPanelController
{
    public void SaveScripts() => SaveScripts(tmGlobalService.Exercise.TrainingManagerExercise.UserVehicleScripts);
    public void Restore() =>  ReadScripts(tmGlobalService.TMUserVehicleScriptsManager.GetItems());
    
    /// <summary>
    /// Still validates the runtime and user-vehicle scripts together.
    /// </summary>
    public void Validate() => ValidateScriptsInDisk();
    
    public void OpenWithNotepad() => OpenWithNotepad(gameObject.name);
    
    public void Refresh() => Refresh(gameObject.name);
}
