using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// A camera button of the instructor's camera panel: a click reports its selectable so the
    /// panel can keep the PI, PO and clone choices in step.
    /// </summary>
    public class HCOM_PI_CameraButton : MonoBehaviour, IPointerClickHandler
    {
        public event Action<Selectable> OnClickPISelectable;

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClickPISelectable?.Invoke(GetComponent<Selectable>());
        }
    }
}
