using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// A button of the instructor's collision panel: a click reports its selectable so the panel
    /// can keep its choice (the event it sends is its HCOM_PI_Value's).
    /// </summary>
    public class HCOM_PI_PhysicsButton : MonoBehaviour, IPointerClickHandler
    {
        public event Action<Selectable> OnClickPISelectable;

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClickPISelectable?.Invoke(GetComponent<Selectable>());
        }
    }
}
