using UnityEngine;

/// <summary>
/// The editor's add-item menu: its buttons open the asset, LogSim asset and pallet panels, which
/// are its sub-panels. New items are placed at its position.
/// </summary>
public class AddItemController : PanelController
{
    public GameObject AssetButton;
    public GameObject LogSimAssetButton;
    public GameObject PalletButton;

    /// <summary>
    /// Shows or hides the menu together with every sub-panel under it.
    /// </summary>
    public void EnablePanelRecursively(bool enable)
    {
        foreach (var subPanel in GetComponentsInChildren<PanelController>(true))
            subPanel.EnablePanel(enable);
    }
}
