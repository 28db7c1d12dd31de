using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using UnityEngine;
using Zenject;

/// <summary>
/// The editor's main menu. While a develop panel (a script editor) or an item's script panel is
/// open, clicks on the scene are left alone and the camera's input maps are off.
/// </summary>
public class TMRuntimeMenu : MonoBehaviour
{
    [SerializeField] private GameObject objectsPanel;
    [SerializeField] private List<GameObject> developPanels = new List<GameObject>();
    [Inject] private IInputMapService inputMapService;

    /// <summary>
    /// An item's script panel is open.
    /// </summary>
    public bool ItemPanelOpen { get; set; }

    public bool IsAnyDevelopPanelOpen() => ItemPanelOpen || developPanels.Any(p => p.activeSelf);

    public void ShowObjectsPanel(bool show) => objectsPanel.SetActive(show);

    /// <summary>
    /// The keyboard and mouse maps are on only while no develop panel is open.
    /// </summary>
    public void SetInputMaps()
    {
        bool enabled = !IsAnyDevelopPanelOpen();
        inputMapService.SetKeyboardMapEnabled(enabled);
        inputMapService.SetMouseMapEnabled(enabled);
    }
}
