/*
 * Controls one spawn point whose own object, not a parent or root, carries the TMSpawnPoint
 * record's transform; the record is looked up in TMSpawnPointsManager by the id at the end of the
 * object's name. Unlike the asset controllers, each UI callback saves the record to the manager at
 * once through AddOrModify. Showing a move or rotation gizmo turns the icon canvas raycaster off.
 * MoveItem or RotateItem turns it back on after writing the transform into the record, and
 * rotation keeps only the yaw.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TellaDor.Services;
using System.Linq;
using TrainingManager;
using Zenject;

/// <summary>
/// Unity adds a SmartSpawnPoint to any object that gets this component.
/// </summary>
[RequireComponent(typeof(MojoSharp.SmartObjects.SmartSpawnPoint))]
public class SpawnPointController : ItemController
{
    private int _spId;
    [SerializeField] private Canvas iconCanvas = null;
    [SerializeField] private GraphicRaycaster iconCanvasRaycaster = null;
    [SerializeField] [Header("Spawnpoint")]
    private Toggle initialToggle = null;
    [SerializeField] private Toggle enableToggle = null;
    
    private TMSpawnPoint _sp;
    public TMSpawnPoint SpawnPoint => _sp;

    public override void InitItem()
    {
        string[] subStrings = gameObject.name.Split('_');
        _spId = System.Convert.ToInt32(subStrings.Last());
        _sp = _tmGlobalService.TMSpawnPointsManager.GetItem(_spId);
        
        // Runs on every InitItem, including from Restore, so the icon canvas uses the main
        // camera's first Camera.
        SetIconCanvasCamera();
    }

    private void SetIconCanvasCamera()
    {
        iconCanvas.worldCamera = cameraService.MainCamera.GetComponentInChildren<Camera>();
    }

    public override void DeleteItem()
    {
        _tmSceneService.DeleteItem(gameObject ,TMItemType.SpawnPoint, "");
    }

    public override void DeleteAndDestroyItem()
    {
        AddScriptsToRemove(_sp.Scripts);
        _tmGlobalService.TMSpawnPointsManager.DeleteItem(_spId);
        Destroy(gameObject);
    }

    public override void UpdateValues()
    {
        internVariable.text = _sp.Name;
        // Only the name and the initial-spawn toggle are written to the UI here, and the toggle is
        // assigned only when it differs.
        if(initialToggle.isOn != _sp.InitialSpawnPoint)
            initialToggle.isOn = _sp.InitialSpawnPoint;
        initialToggle.GetComponent<ItemToggleController>().ChangeBackground();
        nameDisplay.text = InternVariable;
    }

    public void Restore(TMSpawnPoint sp)
    {
        _sp = sp;
        ReadScripts();
        // ReadScripts uses the passed record; InitItem then replaces _sp with the manager's entry
        // for the id in the name.
        InitItem();
    }

    public override void SaveScripts()
        => mojoController.SaveScripts(_sp.Scripts, gameObject.name);

    public override void ReadScripts()
        => mojoController.ReadScripts(_sp.Scripts);

    #region Callbacks on UI
    public void SetName()
    {
        _sp.Name = internVariable.text;
        _tmGlobalService.TMSpawnPointsManager.AddOrModify(_sp);
        nameDisplay.text = InternVariable;
    }
    
    public void SetEnabled()
    {
        _sp.Enabled = enableToggle.isOn;
        enableToggle.GetComponent<ItemToggleController>().ChangeBackground();
        _tmGlobalService.TMSpawnPointsManager.AddOrModify(_sp);
    }

    public void SetIsInitial()
    {
        _sp.InitialSpawnPoint = initialToggle.isOn;
        initialToggle.GetComponent<ItemToggleController>().ChangeBackground();
        _tmGlobalService.TMSpawnPointsManager.AddOrModify(_sp);
    }
    #endregion
    public override void MoveItem()
    {
        _sp.Position = gameObject.transform.position;
        iconCanvasRaycaster.enabled = true;
    }

    public override void RotateItem()
    {
        // Prevent upside down rotation because of the free rotate gizmo
        Quaternion rotation = Quaternion.Euler(0f, gameObject.transform.rotation.eulerAngles.y, 0f);
        // Example: Euler angles (10, 45, 170) become (0, 45, 0), which is the value then stored in
        // the record.
        gameObject.transform.rotation = rotation;

        _sp.Angle = gameObject.transform.rotation.eulerAngles;
        iconCanvasRaycaster.enabled = true;
    }

    public override void DeleteItemFromXML()
    {
        AddScriptsToRemove(_sp.Scripts);
        // The id is re-read from the name before the record is deleted and this object is
        // unregistered.
        string[] subStrings = gameObject.name.Split('_');
        _spId = System.Convert.ToInt32(subStrings.Last());
        _tmGlobalService.TMSpawnPointsManager.DeleteItem(_spId);
        _tmGlobalService.TMSpawnPointsManager.RemoveObject(gameObject);
    }

    public override void AddItemToXML()
    {
        int id = _tmGlobalService.TMSpawnPointsManager.AddOrModify(_sp);
        _tmGlobalService.TMSpawnPointsManager.AddObject(gameObject);
    }

    public override void ShowMoveGizmo()
    {
        base.ShowMoveGizmo();
        // Stops the icon canvas from taking pointer events while the gizmo is shown; MoveItem or
        // RotateItem re-enables it.
        iconCanvasRaycaster.enabled = false;
    }

    public override void ShowRotationGizmo()
    {
        base.ShowRotationGizmo();
        iconCanvasRaycaster.enabled = false;
    }
}
