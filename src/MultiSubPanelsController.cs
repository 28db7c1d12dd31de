/*
 * Builds one button per configured sub-panel under this panel, labelled with the localized
 * sub-panel name. Each click toggles this panel and the chosen sub-panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using Rewired;

public class MultiSubPanelsController : PanelController
{
    [System.Serializable]
    public struct SubPanel
    {
        public string name;
        public PanelController panel;
    }
    public List<SubPanel> listToUse;
    public GameObject buttonPrefab;
    /// <summary>
    /// Passed to each sub-panel's TogglePanel and flipped after every click; Reset sets it back to
    /// false.
    /// </summary>
    private bool enableCamMovement = false;

    public void Reset()
    {
        enableCamMovement = false;
    }

    void Start()
    {
        if (listToUse == null) return;
        foreach (var subPanel in listToUse)
        {
            var button = Instantiate(buttonPrefab);
            button.transform.SetParent(panel.transform);
            button.name = _localization.Get(subPanel.name);
            var buttonControl = button.GetComponent<Button>();
            var label = button.GetComponentInChildren<TextMeshProUGUI>();
            if(label != null) label.text = _localization.Get(subPanel.name);
            
            // Each button captures its own subPanel copy. Input maps are re-enabled once the
            // sub-panel ends up disabled, and the one flag shared by all buttons flips each time.
            buttonControl.onClick.AddListener(
            delegate
            {
                TogglePanel();
                subPanel.panel.TogglePanel(enableCamMovement);
                subPanel.panel.SetInputMapsEnabled(!subPanel.panel.PanelEnabled());
                enableCamMovement = !enableCamMovement;
            });
        }
    }
}
