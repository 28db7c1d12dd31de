/*
 * Flags the runtime menu's item panel as open or closed. Closing also makes the menu reapply its
 * input maps.
 */
using UnityEngine;
using Zenject;

public class MojoItemController : MojoPanelController
{
    [Inject]
    TMRuntimeMenu tmRuntimeMenu = null;

    public void Open() => tmRuntimeMenu.ItemPanelOpen = true;
    public void Close()
    {
        tmRuntimeMenu.ItemPanelOpen = false;
        tmRuntimeMenu.SetInputMaps();
    }
}
