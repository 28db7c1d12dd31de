using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Outlines an editor item's meshes while the pointer is over it.
/// </summary>
public class OutlineTM : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData) => SetOutline(true);

    public void OnPointerExit(PointerEventData eventData) => SetOutline(false);

    private void SetOutline(bool outlined)
    {
        foreach (var meshRenderer in GetComponentsInChildren<MeshRenderer>())
        {
            if (outlined) meshRenderer.material.EnableKeyword("_OUTLINE");
            else meshRenderer.material.DisableKeyword("_OUTLINE");
        }
    }
}
