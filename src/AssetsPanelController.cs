using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel of buttons, one for each prefab it offers; a button adds an item of the panel's kind
/// (an asset unless set otherwise) from that prefab to the scene.
/// </summary>
public class AssetsPanelController : PanelController
{
    [SerializeField] private List<GameObject> prefabs = new List<GameObject>();
    [SerializeField] private GameObject buttonPrefab;
    [SerializeField] private TMItemType itemType = TMItemType.Asset;

    private void Start()
    {
        foreach (var prefab in prefabs)
        {
            var button = Instantiate(buttonPrefab, panel.transform);
            button.name = prefab.name;
            button.GetComponent<Button>().onClick.AddListener(() => AddItem(prefab));
        }
    }

    /// <summary>
    /// New items are placed at the add-item controller's current position.
    /// </summary>
    protected virtual void AddItem(GameObject prefab)
    {
        _tmSceneService.Execute(new CreateItemCommand(prefab, itemType, _addItemController.transform.position, _tmSceneService));
    }
}
