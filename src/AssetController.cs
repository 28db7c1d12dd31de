/*
 * Binds one scene asset object to its TMAsset record, which InitItem loads from TMAssetsManager
 * using the id at the end of the object's name. Options-panel callbacks copy the name and enabled
 * flag from the UI into the record. Move and rotate calls copy the parent's world transform into
 * it. Deleting either goes through the scene service, or queues the record's script files for
 * removal, deletes the record and destroys the parent. Adding to and removing from XML register or
 * unregister the hierarchy root with the manager.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TellaDor.Services;
using System;
using System.Linq;
using TrainingManager;
using Zenject;

public class AssetController : ItemController
{
    /// <summary>
    /// Record id parsed from an object name and used by the delete paths.
    /// </summary>
    protected int _aId;
    [SerializeField][Header("Asset")]
    protected Toggle enableToggle = null;

    private TMAsset _asset;
    public TMAsset Asset { get => _asset; set => _asset = value; }

    public override void InitItem()
    {
        string[] subStrings = gameObject.name.Split('_');
        // A name ending in _12 gives 12. A last segment that is not an integer makes
        // Convert.ToInt32 throw.
        _aId = Convert.ToInt32(subStrings.Last());
        _asset = _tmGlobalService.TMAssetsManager.GetItem(_aId);
    }

    public override void DeleteItem()
    {
        _tmSceneService.DeleteItem(gameObject.transform.parent.gameObject, TMItemType.Asset, _asset.Guid);
    }

    public override void DeleteAndDestroyItem()
    {
        AddScriptsToRemove(_asset.Scripts);
        _tmGlobalService.TMAssetsManager.DeleteItem(_aId);
        Destroy(gameObject.transform.parent.gameObject);
    }

    public override void UpdateValues()
    {
        // Copies the record into the UI; SetName and SetEnabled copy values the other way.
        internVariable.text = _asset.Name;
        enableToggle.isOn = _asset.Enabled;
        enableToggle.GetComponent<ItemToggleController>().ChangeBackground();
        nameDisplay.text = InternVariable;
    }

    public void SetName()
    {
        _asset.Name = internVariable.text;
        nameDisplay.text = InternVariable;
    }

    public virtual void SetEnabled()
    {
        _asset.Enabled = enableToggle.isOn;
        enableToggle.GetComponent<ItemToggleController>().ChangeBackground();
    }

    /// <summary>
    /// The argument's scripts are read first. InitItem then reloads _asset from the manager by the
    /// id in the object's name, which replaces the argument.
    /// </summary>
    public virtual void Restore(TMAsset asset)
    {
        _asset = asset;
        ReadScripts();
        InitItem();
    }

    public override void SaveScripts()
        => mojoController.SaveScripts(_asset.Scripts, gameObject.name);

    public override void ReadScripts()
        => mojoController.ReadScripts(_asset.Scripts);

    public override void MoveItem()
    {
        // Records the parent's world position, not this object's; the parent is also what
        // DeleteAndDestroyItem destroys.
        _asset.Position = gameObject.transform.parent.position;
    }

    public override void RotateItem()
    {
        _asset.Angle = gameObject.transform.parent.rotation.eulerAngles;
    }

    public override void DeleteItemFromXML()
    {
        AddScriptsToRemove(_asset.Scripts);
        // Unlike InitItem, this reads the id from the root object's name.
        string[] subStrings = gameObject.transform.root.gameObject.name.Split('_');
        _aId = Convert.ToInt32(subStrings.Last());
        _tmGlobalService.TMAssetsManager.DeleteItem(_aId);
        _tmGlobalService.TMAssetsManager.RemoveObject(gameObject.transform.root.gameObject);
        RemoveOutline();
    }

    private void RemoveOutline()
    {
        var item = gameObject.transform.root.gameObject;
        var outline = item.GetComponentInChildren<OutlineTM>();
        // Sends a pointer-exit with no event data to the first OutlineTM under the root, if there
        // is one.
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
        _tmGlobalService.TMAssetsManager.AddOrModify(_asset);
        _tmGlobalService.TMAssetsManager.AddObject(gameObject.transform.root.gameObject);
    }
}
