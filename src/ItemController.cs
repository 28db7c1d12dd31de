/*
 * Common base for editor items placed in the scene, each with an options panel holding name,
 * script and edit controls. Zenject injects the services. A click then calls
 * TryToShowOptionsPanel, which either creates the scene service's selected item at the clicked
 * point or opens this item's panel at the mouse. Subclasses supply the delete, update, script and
 * transform handlers for their own record type; the script operations here are forwarded to the
 * MojoPanelController. Panel placement moves the panel and its edit subpanel back onto the screen
 * when they would overflow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TellaDor.Services;
using TrainingManager;
using Zenject;

public abstract class ItemController : PanelController
{
    /// <summary>
    /// Editable name field; InternVariable returns its text.
    /// </summary>
    [SerializeField] protected TMP_InputField internVariable = null;
    [SerializeField] protected TextMeshProUGUI nameDisplay = null;
    [SerializeField] protected MojoPanelController mojoController;
    [SerializeField] protected RectTransform editSubpanel;
    protected IAWSCameraService cameraService;
    protected TMRuntimeMenu tmRuntimeMenu;
    private IInputService inputService;

    public string InternVariable => internVariable.text;

    /// <summary>
    /// Zenject calls this method when it injects the object.
    /// </summary>
    [Inject]
    private void Construct(ITrainingManagerEditorGlobalService tmGlobalService, IAWSCameraService cameraService,
        TMRuntimeMenu tmRuntimeMenu, IInputService inputService)
    {
        this.cameraService = cameraService;
        this.inputService = inputService;
        // The as cast leaves _tmGlobalService null if the injected service is a different
        // implementation.
        _tmGlobalService = tmGlobalService as TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService;
        this.tmRuntimeMenu = tmRuntimeMenu;
        // The panel canvas uses the first Camera found on or under the main camera object.
        SetCanvasCamera(cameraService.MainCamera.GetComponentInChildren<Camera>());
        _smartObject = GetComponent<MojoSharp.SmartObjects.SmartObject>();
    }

    public virtual void InitItem()
    {
        // if root parent exists and is different than this object, then this object is a child item of another item.
        // in this case position and rotation need to be set to match those of its parent item.
        if (GameObjectUtils.FindRootParent(gameObject) != gameObject)
        {
            gameObject.transform.SetPositionAndRotation(GameObjectUtils.FindRootParent(gameObject).transform.position,
                GameObjectUtils.FindRootParent(gameObject).transform.rotation);
        }
    }

    public abstract void DeleteItem();
    public abstract void DeleteAndDestroyItem();
    /// <summary>
    /// Empty defaults that subclasses override when they keep their records in a manager.
    /// </summary>
    public virtual void AddItemToXML(){}
    public virtual void DeleteItemFromXML(){}
    public abstract void UpdateValues();
    public abstract void SaveScripts();
    public abstract void ReadScripts();

    public virtual void ShowMoveGizmo()
    {
        _tmSceneService.ShowMoveGizmo(gameObject);
    }

    public virtual void ShowRotationGizmo()
    {
        _tmSceneService.ShowRotationGizmo(gameObject);
    }
    public abstract void MoveItem();
    public abstract void RotateItem();
    public virtual void ScaleItem(){}
    public virtual void OpenWithNotepad()
        => mojoController.OpenWithNotepad(gameObject.name);

    public virtual void Refresh()
        => mojoController.Refresh(gameObject.name);
    
    public void Validate()
        => mojoController.ValidateScriptsInTabs();

    public bool IsScriptsCodeOK()
        => mojoController.IsScriptsCodeOk();

    /// <summary>
    /// Queues each script's file name with the global service; the subclasses call this before
    /// deleting a record.
    /// </summary>
    protected void AddScriptsToRemove(List<TrainingManager.TMScript> tmScripts)
    {
        foreach (var script in tmScripts)
            _tmGlobalService.AddScriptToRemove(script.FileName);
    }

    public void TryToShowOptionsPanel()
    {
        // Clicks do nothing while a develop panel is open.
        if (tmRuntimeMenu.IsAnyDevelopPanelOpen())
            return;

        // When the scene service reports a selected item, the click creates it at the clicked
        // point instead of opening this panel, unless a gizmo is showing.
        if (_tmSceneService.IsItemSelected())
        {
            if (!_tmSceneService.GizmoShowing)
                CreateSelectedItem();
        }
        else
        {
            // Records this item as the one whose options panel is shown.
            _tmSceneService.ItemOptionsPanel = this;
            ShowOptionsPanel();
        }
    }

    private void ShowOptionsPanel()
    {
        // Places the panel, enables it and fills it from the record through UpdateValues. It then
        // closes the add-item and objects panels and turns the keyboard map off.
        var panelPosition = CalculatePanelPosition(GetPanelTransform());
        GetPanelTransform().position = panelPosition;
        EnablePanel(true);
        UpdateValues();
        if(_addItemController.PanelEnabled())
            _addItemController.EnablePanelRecursively(false);
        tmRuntimeMenu.ShowObjectsPanel(false);
        SetKeyboardMapEnabled(false);
    }

    private void CreateSelectedItem()
    {
        Camera cam = cameraService.MainCamera.GetComponent<Camera>();
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        QueryTriggerInteraction triggerInteraction = QueryTriggerInteraction.Collide;
        // Casts up to 500 units on the default layers and counts trigger colliders; a miss creates
        // nothing.
        if (Physics.Raycast(ray, out hit, 500f, Physics.DefaultRaycastLayers, triggerInteraction))
            _tmSceneService.CreateSelectedItem(hit.point);
    }
    
    public bool MouseOverPanel()
    {
        var mouseOverPanel = RectTransformUtility.RectangleContainsScreenPoint(GetPanelRectTransform(), Input.mousePosition);
        var mouseOverSubpanel = RectTransformUtility.RectangleContainsScreenPoint(editSubpanel, Input.mousePosition);

        // True when the pointer is over either the main panel or the edit subpanel.
        return mouseOverPanel || mouseOverSubpanel;
    }

    private Vector3 CalculatePanelPosition(Transform panelTransform)
    {
        // Example: on a 1920-wide screen with the mouse at x 1800 and a 300-wide panel, 2100
        // exceeds 1920, so x becomes 1500. The panel is likewise moved up by its height when its
        // bottom would fall below 0.
        Vector3 newPosition = Input.mousePosition;
        Rect panelRect = (panelTransform as RectTransform).rect;
        
        // Prevent from going off the screen
        if (newPosition.x + panelRect.width > Screen.width)
            newPosition.x -= panelRect.width;
        if (newPosition.y - panelRect.height < 0)
            newPosition.y += panelRect.height;
        
        return newPosition;
    }

    public void CalculateSubpanelPosition(RectTransform subpanel)
    {
        // Inactive subpanels are left where they are.
        if (!subpanel.gameObject.activeSelf)
            return;

        Vector3 panelPosition = subpanel.parent.position;
        Rect parentPanelRect = GetPanelRectTransform().rect;

        // Default placement is flush against the right edge of the main panel.
        subpanel.localPosition = new Vector3(parentPanelRect.width, 0);
        
        Vector3 newPosition = subpanel.localPosition;

        // Prevent from going off the screen
        if (panelPosition.x + parentPanelRect.width + subpanel.rect.width > Screen.width)
        {
            // When there is no room on the right, the subpanel goes to the left, one subpanel
            // width from the parent's origin.
            newPosition.x = -subpanel.rect.width;
        }

        // Subpanel is too big to fit inside the screen as is. Elongate it to fit the screen's height
        // counter-act the downward movement caused by elongating the rect height (and same for the background image) 
        if (panelPosition.y - subpanel.rect.height < 0)
        {
            // Example: a 900-high subpanel in a 600-high parent gets local y 300.
            var screenCorrection = (subpanel.transform.parent as RectTransform).rect.height;
            float backgroundCorrection = subpanel.rect.height - screenCorrection;
            newPosition.y = backgroundCorrection;
        }

        subpanel.localPosition = newPosition;
    }

    public void CopyNameToClipboard()
    {
        GUIUtility.systemCopyBuffer = InternVariable;
    }
}
