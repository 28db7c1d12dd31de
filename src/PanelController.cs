using TellaDor.Services;
using UnityEngine;
using Zenject;

/// <summary>
/// Base of the training manager editor's panels: shows, hides and places its panel, and turns the
/// camera's input maps off while the user types or works in it.
/// </summary>
public abstract class PanelController : MonoBehaviour
{
    [SerializeField] protected GameObject panel;
    // The size of a submenu button and the height by which a panel moves up to stay on screen.
    [SerializeField] protected Vector2 buttonSize;
    [SerializeField] protected float buttonSizeOffset;

    protected TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService _tmGlobalService;
    protected MojoSharp.SmartObjects.SmartObject _smartObject;
    [Inject] protected ITrainingManagerEditorSceneService _tmSceneService;
    [Inject] protected AddItemController _addItemController;
    [Inject] protected TMRuntimeDialog _runtimeDialog;
    [Inject] protected ILocalizationService _localization;
    [Inject] private IInputMapService _inputMapService;

    /// <summary>
    /// The panel's canvas is drawn by the given camera.
    /// </summary>
    public void SetCanvasCamera(Camera camera)
    {
        panel.GetComponentInParent<Canvas>().worldCamera = camera;
    }

    public Transform GetPanelTransform() => panel.transform;

    public RectTransform GetPanelRectTransform() => panel.transform as RectTransform;

    public void EnablePanel(bool enable) => panel.SetActive(enable);

    public bool PanelEnabled() => panel.activeSelf;

    public void TogglePanel() => EnablePanel(!PanelEnabled());

    /// <summary>
    /// Toggles the panel and lets the keyboard move the camera or not.
    /// </summary>
    public void TogglePanel(bool enableCamMovement)
    {
        TogglePanel();
        SetKeyboardMapEnabled(enableCamMovement);
    }

    public void SetKeyboardMapEnabled(bool enabled) => _inputMapService.SetKeyboardMapEnabled(enabled);

    /// <summary>
    /// Turns the keyboard and mouse maps on or off together.
    /// </summary>
    public void SetInputMapsEnabled(bool enabled)
    {
        _inputMapService.SetKeyboardMapEnabled(enabled);
        _inputMapService.SetMouseMapEnabled(enabled);
    }
}
