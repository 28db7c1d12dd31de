/*
 * When this object is left-clicked, asks the first ItemController on it or its children to show
 * its options panel; other buttons are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShowOptionsPanelOnClick : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left) return;
        var item = gameObject.GetComponentInChildren<ItemController>();
        if (item != null) item.TryToShowOptionsPanel();
    }
}
