/*
 * Edits one pallet item, keeping a TrainingManager.TMPallet record in step with the GameObject's
 * transform, name field and type dropdown. InitItem finds the record by the numeric suffix of the
 * GameObject name, fills the dropdown from the LogSim pallet catalogue and spawns the matching
 * placeholder model as a child. Scripts go through the inherited mojo controller. The XML methods
 * add or remove both the record and the GameObject in the pallet manager.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using TellaDor.Services;
using TMPro;
using UnityEngine;
using Zenject;

public class TMPalletController : ItemController
{
    [Inject]
    private DiContainer container = null;

	[SerializeField] private TMP_Dropdown typeDropdown = null;
	[SerializeField] private TMLogSimPallets logsimPallets = null;
    private GameObject placeholder = null;

    private TrainingManager.TMPallet tmPallet;

	public override void InitItem()
	{
        // Example: a GameObject named Pallet_12 gives id 12. A non-numeric last segment makes
        // Convert.ToInt32 throw FormatException.
        string[] palletIdList = name.Split('_');
        int id = System.Convert.ToInt32(palletIdList.Last());
        tmPallet = _tmGlobalService.TMPalletsManager.GetItem(id);
        FillDropdownOptions();
        UpdatePlaceholder();
	}

    /// <summary>
    /// Option order follows the catalogue order, so the dropdown index is the catalogue index that
    /// Type stores.
    /// </summary>
    private void FillDropdownOptions()
    {
        var options = new List<string>();
        foreach (var pallet in logsimPallets.pallets)
        {
            options.Add(pallet.palletNameUI);
        }
        typeDropdown.AddOptions(options);
    }

	public override void MoveItem()
	{ 
        tmPallet.Position = gameObject.transform.position;
	}

    public override void SaveScripts() => mojoController.SaveScripts(tmPallet.Scripts, gameObject.name); 
    public override void ReadScripts() => mojoController.ReadScripts(tmPallet.Scripts);

	public override void RotateItem()
	{
        tmPallet.Angle = gameObject.transform.rotation.eulerAngles;
	}

	public override void UpdateValues()
	{
        internVariable.text = tmPallet.Name;
        typeDropdown.value = tmPallet.Type;
        nameDisplay.text = InternVariable;
	}

    /// <summary>
    /// Assigns the given record, but InitItem then reloads tmPallet from the manager using the id
    /// in the GameObject name.
    /// </summary>
    public void Restore(TrainingManager.TMPallet tmPallet)
    {
        this.tmPallet = tmPallet;
        InitItem();
        ReadScripts();
    }

	public void SetName()
	{
        tmPallet.Name = internVariable.text;
        nameDisplay.text = InternVariable;
	}

    public void SetType()
    {
        tmPallet.Type = typeDropdown.value;
        UpdatePlaceholder();
    }

    /// <summary>
    /// Replaces any previous placeholder with the catalogue entry at tmPallet.Type. It is
    /// instantiated through the DI container so its components get injections, then placed at the
    /// pallet's origin.
    /// </summary>
    private void UpdatePlaceholder()
    {
        if (placeholder != null) Destroy(placeholder);
        placeholder = container.InstantiatePrefab(logsimPallets.pallets[tmPallet.Type].placeholderGO);
        // SetParent keeps world rotation by default, so the prefab's local rotation is saved and
        // restored after parenting.
        var savedRotation = placeholder.transform.localRotation;
        placeholder.transform.SetParent(gameObject.transform);
        placeholder.transform.localPosition = Vector3.zero;
        placeholder.transform.localRotation = savedRotation;
        var specialComponents = placeholder.GetComponentInChildren<TMSpecialComponents>();
        if (specialComponents != null) specialComponents.AddComponents();
        else Debug.LogError($"The placeholder for {logsimPallets.pallets[tmPallet.Type].palletNameUI} has no TMSpecialComponent attached");
    }

    /// <summary>
    /// Removes the record and destroys the GameObject directly, while DeleteItem goes through the
    /// scene service.
    /// </summary>
    public override void DeleteAndDestroyItem()
    {
        _tmGlobalService.TMPalletsManager.DeleteItem(tmPallet.Id);
        Destroy(gameObject);
    }

    public override void DeleteItem()
    {
        _tmSceneService.DeleteItem(gameObject, TMItemType.Pallet);
    }
	
    public override void DeleteItemFromXML()
    {
        // The pallet's script files are queued for removal before the record and the object are
        // dropped from the manager.
        AddScriptsToRemove(tmPallet.Scripts);
        _tmGlobalService.TMPalletsManager.DeleteItem(tmPallet.Id);
        _tmGlobalService.TMPalletsManager.RemoveObject(gameObject);
    }

    public override void AddItemToXML()
    {
        _tmGlobalService.TMPalletsManager.AddOrModify(tmPallet);
        _tmGlobalService.TMPalletsManager.AddObject(gameObject);
    }
}
