/*
 * Same pattern as AssetController, but for LogSim assets. The TMLogSimAsset record is looked up in
 * TMLogSimAssetsManager by the id at the end of the object's name. UI callbacks write the name and
 * enabled flag into the record, and move and rotate copy the parent's world transform into it.
 * Deleting either goes through the scene service, or queues the record's scripts for removal,
 * deletes the record and destroys the parent. Adding to and removing from XML register or
 * unregister the hierarchy root with the manager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TellaDor.Services;
using System.Linq;
using TrainingManager;
using Zenject;

public class LogSimAssetController : ItemController
{
    protected int _aId;
    [SerializeField][Header("LogSimAsset")]
    protected Toggle enableToggle = null;

    private TMLogSimAsset _logSimAsset;
    public TMLogSimAsset LogSimAsset { get => _logSimAsset; set => _logSimAsset = value; }

    public override void InitItem()
    {
        string[] subStrings = gameObject.name.Split('_');
        // A name ending in _7 gives 7; Convert.ToInt32 throws if the last segment is not an
        // integer.
        _aId = Convert.ToInt32(subStrings.Last());
        _logSimAsset = _tmGlobalService.TMLogSimAssetsManager.GetItem(_aId);
    }

    public override void DeleteItem()
    {
        // Deletes under the LogSim asset item type it was created with.
        _tmSceneService.DeleteItem(gameObject.transform.parent.gameObject, TMItemType.LogSimAsset, _logSimAsset.Guid);
    }

    public override void DeleteAndDestroyItem()
    {
        // Queues the record's script files, drops the record, then destroys the parent object that
        // holds this controller.
        AddScriptsToRemove(_logSimAsset.Scripts);
        _tmGlobalService.TMLogSimAssetsManager.DeleteItem(_aId);
        Destroy(gameObject.transform.parent.gameObject);
    }

    public override void UpdateValues()
    {
        // Copies the record into the UI; SetName and SetEnabled copy the UI back into the record
        // without calling the manager.
        internVariable.text = _logSimAsset.Name;
        enableToggle.isOn = _logSimAsset.Enabled;
        enableToggle.GetComponent<ItemToggleController>().ChangeBackground();
        nameDisplay.text = InternVariable;
    }

    public void SetName()
    {
        _logSimAsset.Name = internVariable.text;
        nameDisplay.text = InternVariable;
    }

    public virtual void SetEnabled()
    {
        _logSimAsset.Enabled = enableToggle.isOn;
        enableToggle.GetComponent<ItemToggleController>().ChangeBackground();
    }

    /// <summary>
    /// Scripts are read from the argument. InitItem then reloads the record from the manager by the
    /// id in the object's name.
    /// </summary>
    public virtual void Restore(TMLogSimAsset logSimAsset)
    {
        _logSimAsset = logSimAsset;
        ReadScripts();
        InitItem();
    }

    public override void SaveScripts()
        => mojoController.SaveScripts(_logSimAsset.Scripts, gameObject.name);

    public override void ReadScripts()
        => mojoController.ReadScripts(_logSimAsset.Scripts);

    public override void MoveItem()
    {
        // The parent's world position and rotation are stored, not this object's.
        _logSimAsset.Position = gameObject.transform.parent.position;
    }

    public override void RotateItem()
    {
        _logSimAsset.Angle = gameObject.transform.parent.rotation.eulerAngles;
    }

    public override void DeleteItemFromXML()
    {
        AddScriptsToRemove(_logSimAsset.Scripts);
        // Here the id comes from the root's name, not from this object's name as in InitItem.
        string[] subStrings = gameObject.transform.root.gameObject.name.Split('_');
        _aId = Convert.ToInt32(subStrings.Last());
        _tmGlobalService.TMLogSimAssetsManager.DeleteItem(_aId);
        _tmGlobalService.TMLogSimAssetsManager.RemoveObject(gameObject.transform.root.gameObject);
        RemoveOutline();
    }

    private void RemoveOutline()
    {
        var item = gameObject.transform.root.gameObject;
        var outline = item.GetComponentInChildren<OutlineTM>();
        // Clears the hover state by sending a pointer-exit to the first OutlineTM under the root,
        // if there is one.
        outline?.OnPointerExit(null);
    }

    public override void ShowMoveGizmo()
    {
        _tmSceneService.ShowMoveGizmo(gameObject.transform.root.gameObject);
    }

    public override void ShowRotationGizmo()
    {
        _tmSceneService.ShowRotationGizmo(gameObject.transform.root.gameObject);
    }

    public override void AddItemToXML()
    {
        // The record is saved before the root object is registered.
        _tmGlobalService.TMLogSimAssetsManager.AddOrModify(_logSimAsset);
        _tmGlobalService.TMLogSimAssetsManager.AddObject(gameObject.transform.root.gameObject);
    }
}
