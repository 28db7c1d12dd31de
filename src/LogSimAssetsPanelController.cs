/*
 * Adds a prefab as a LogSim asset at the add-item controller's position by running a
 * CreateItemCommand through the scene service, then re-enables input maps.
 */
using UnityEngine;
using TellaDor.Services;

public class LogSimAssetsPanelController : AssetsPanelController
{
    protected override void AddItem(GameObject prefab)
    {
        Vector3 initialPosition = _addItemController.transform.position;
        var createItemCommand = new CreateItemCommand(prefab, TMItemType.LogSimAsset, initialPosition, _tmSceneService);
        _tmSceneService.Execute(createItemCommand);
        SetInputMapsEnabled(true);
    }
}
