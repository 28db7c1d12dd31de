/*
 * Edits one trigger item: a TrainingManager.TMTrigger record plus a child halo mesh whose prefab,
 * scale and colour show its type, size, enabled and visible flags. The Set methods write into
 * Trigger and store it through the triggers manager; those touching enabled, visible or halo type
 * also rebuild the halo. Move and rotate gizmos, and the scale gizmo when a halo exists, turn off
 * the icon canvas raycaster while shown. The matching item callbacks copy the transform into
 * Trigger and turn it back on. Hovering tints the halo red, and leaving restores the state colour.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using TellaDor.Services;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

public class TriggerController : ItemController, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Canvas iconCanvas = null;
    [SerializeField] private GraphicRaycaster iconCanvasRaycaster = null;
    [Header("Trigger")]
    [SerializeField] private List<GameObject> Halos = new List<GameObject>();
    [SerializeField] private TMP_Dropdown haloTypeDropdown = null;
    [SerializeField] private Toggle enableToggle = null;
    [SerializeField] private Toggle visibleToggle = null;
    [SerializeField] private Image triggerIconImage = null;

    public TrainingManager.TMTrigger Trigger { get; private set; }
    private int _trId;
    private GameObject _halo;

    private Color defaultHaloColor = new Color32(12, 255, 0, 255);
    private Color stopHaloColor = new Color32(0, 253, 185, 255);
    private Color disabledHaloColor = new Color32(128, 128, 128, 64); // Gray wih alpha
    private Color disabledStopHaloColor = new Color32(0xbf, 0xbf, 0xbf, 0x40); // Gray wih alpha
    private Color highlightedHaloColor = Color.red;
    private Color _imageActiveColor = new Color(1f, 1f, 1f, 1f); // White

    /// <summary>
    /// Alpha used for triggers not marked Visible, both normally and while hovered.
    /// </summary>
    private const float _invisibleHaloAlpha = 0.25f;

	public override void InitItem()
	{
        // The id is the number after the last underscore in the GameObject name. The record is
        // fetched again from the manager on each call.
        string[] triggerIdList = name.Split('_');
        _trId = System.Convert.ToInt32(triggerIdList.Last());
        Trigger = _tmGlobalService.TMTriggersManager.GetItem(_trId);
        AddOrModifyHalo();
        
        SetIconCanvasCamera();
	}

    /********************* iTriggerCanvas methods *********************/
    private void SetIconCanvasCamera()
    {
        // The icon canvas takes the first Camera found under the camera service's main camera
        // object.
        iconCanvas.worldCamera = cameraService.MainCamera.GetComponentInChildren<Camera>();
    }

    public override void DeleteItem()
    {
        // Deletion goes through the scene service, and the halo colour is then reapplied from the
        // record.
        _tmSceneService.DeleteItem(gameObject, TMItemType.Trigger);
        SettleColor();
    }

    public override void DeleteAndDestroyItem()
    {
        // Scripts are queued for removal before the record is deleted.
        AddScriptsToRemove(Trigger.Scripts);
        _tmGlobalService.TMTriggersManager.DeleteItem(_trId);
        Destroy(gameObject);
    }

	public override void UpdateValues()
	{
        // Skipped while no record is loaded.
        if (ObjectUtil.IsNotNull(Trigger))
        {          
            internVariable.text = Trigger.Name;
            enableToggle.isOn = Trigger.Enabled;
            // Each toggle's background is refreshed explicitly after its value is set from the
            // record.
            enableToggle.GetComponent<ItemToggleController>().ChangeBackground();
            visibleToggle.isOn = Trigger.Visible;
            visibleToggle.GetComponent<ItemToggleController>().ChangeBackground();
            haloTypeDropdown.value = Trigger.HaloType;
            nameDisplay.text = InternVariable;
        }
	}

	public void SetName()
	{
        Trigger.Name = internVariable.text;
        _tmGlobalService.TMTriggersManager.AddOrModify(Trigger);
        nameDisplay.text = InternVariable;
	}

	public void SetEnabled()
	{
        Trigger.Enabled = enableToggle.isOn;
        enableToggle.GetComponent<ItemToggleController>().ChangeBackground();
        AddOrModifyHalo();
        _tmGlobalService.TMTriggersManager.AddOrModify(Trigger);
	}

	public void SetVisible()
	{
        Trigger.Visible = visibleToggle.isOn;
        visibleToggle.GetComponent<ItemToggleController>().ChangeBackground();
        AddOrModifyHalo();
        _tmGlobalService.TMTriggersManager.AddOrModify(Trigger);
	}

    public void SetHalo()
    {
        Trigger.HaloType = haloTypeDropdown.value;
        AddOrModifyHalo();
        _tmGlobalService.TMTriggersManager.AddOrModify(Trigger);
    }

    /// <summary>
    /// Copies every field at once and stores the record before rebuilding the halo.
    /// </summary>
    public void ModifyTrigger()
    {
        Trigger.Name = internVariable.text;
        Trigger.Enabled = enableToggle.isOn;
        enableToggle.GetComponent<ItemToggleController>().ChangeBackground();
        Trigger.Visible = visibleToggle.isOn;
        visibleToggle.GetComponent<ItemToggleController>().ChangeBackground();
        Trigger.HaloType = haloTypeDropdown.value;
        _tmGlobalService.TMTriggersManager.AddOrModify(Trigger);
        AddOrModifyHalo();
    }

    /// <summary>
    /// The halo and scripts first use the given record. InitItem then reloads Trigger from the
    /// manager by the id in the name and rebuilds the halo again.
    /// </summary>
    public void Restore(TrainingManager.TMTrigger trigger) {
        Trigger = trigger;
        AddOrModifyHalo();
        ReadScripts();
        InitItem();
    }

    public override void SaveScripts() => mojoController.SaveScripts(Trigger.Scripts, gameObject.name);
    public override void ReadScripts() => mojoController.ReadScripts(Trigger.Scripts);

	public override void MoveItem()
	{
        Trigger.Position = gameObject.transform.position;
        iconCanvasRaycaster.enabled = true;
	}

	public override void RotateItem()
	{
        Trigger.Angle = gameObject.transform.rotation.eulerAngles;
        iconCanvasRaycaster.enabled = true;
	}

	/// <summary>
	/// Size comes from the halo's local scale, since the scale gizmo acts on the halo and not on
	/// this GameObject.
	/// </summary>
	public override void ScaleItem()
	{
        if (ObjectUtil.IsNotNull(_halo))
        {
            float x = _halo.transform.localScale.x;
            float y = _halo.transform.localScale.y;
            float z = _halo.transform.localScale.z;
            Trigger.Size = new Vector3(x, y, z);
            iconCanvasRaycaster.enabled = true;
        }
	}

    /********************* Non Button Methods *********************/
    
    public override void DeleteItemFromXML()
    {
        AddScriptsToRemove(Trigger.Scripts);
        // The id is parsed again from the name instead of reusing _trId.
        string[] triggerIdList = name.Split('_');
        _trId = System.Convert.ToInt32(triggerIdList.Last());
        _tmGlobalService.TMTriggersManager.DeleteItem(_trId);
        _tmGlobalService.TMTriggersManager.RemoveObject(gameObject);
    }

    public override void AddItemToXML()
    {
        _tmGlobalService.TMTriggersManager.AddOrModify(Trigger);
        _tmGlobalService.TMTriggersManager.AddObject(gameObject);
    }

    /********************* Tools Methods *********************/

    public override void ShowMoveGizmo()
    {
        base.ShowMoveGizmo();
        iconCanvasRaycaster.enabled = false;
    }

    public override void ShowRotationGizmo()
    {
        base.ShowRotationGizmo();
        iconCanvasRaycaster.enabled = false;
    }

    public void ShowScaleGizmo()
    {
        if(ObjectUtil.IsNotNull(_halo))
        {
            _tmSceneService.ShowScaleGizmo(_halo);
            iconCanvasRaycaster.enabled = false;
        }
    }

    /********************* Shape Methods *********************/

    // This method destroys the current halo and replaces it with the new, scaled halo
    public void AddOrModifyHalo()
    {
        // Destroy is deferred to the end of the frame, so the old halo is renamed first. Otherwise
        // a Find by the template name in the same frame would still return it.
        Transform currentHalo = gameObject.transform.Find(NameTemplates.tm_string_halo);
        if (ObjectUtil.IsNotNull(currentHalo))
        {
            currentHalo.name = "destroyed";
            Destroy(currentHalo.gameObject);
        }
        // Spawns the prefab for the current HaloType under this object with Trigger.Size as local
        // scale. A HaloType outside the list throws ArgumentOutOfRangeException.
        _halo = Instantiate( Halos[Trigger.HaloType], this.gameObject.transform );
        _halo.name = NameTemplates.tm_string_halo;
        _halo.transform.localScale = Trigger.Size;
        SettleColor();
    }

    private void SettleColor()
    {
        var haloRenderer = _halo.GetComponentInChildren<MeshRenderer>();
        // Example: HaloType 3, enabled and not visible gives stopHaloColor with alpha 0.25. The
        // disabled colours' own alpha is always overwritten here.
        var enabledColor = Trigger.HaloType == 3 ? stopHaloColor : defaultHaloColor;
        var disabledColor = Trigger.HaloType == 3 ? disabledStopHaloColor : disabledHaloColor;
        var haloColor = Trigger.Enabled ? enabledColor : disabledColor;
        haloColor.a = Trigger.Visible ? 1f : _invisibleHaloAlpha;
        // Reading .material gives this renderer its own material instance, so only this halo
        // changes colour.
        haloRenderer.material.color = haloColor;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Searches for the renderer from the trigger root rather than from _halo.
        var haloRenderer = gameObject.GetComponentInChildren<MeshRenderer>();
        var haloColor = highlightedHaloColor;
        haloColor.a = Trigger.Visible ? 1f : _invisibleHaloAlpha;
        haloRenderer.material.color = haloColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        SettleColor();
    }
}
