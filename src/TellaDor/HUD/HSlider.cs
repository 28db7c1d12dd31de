/*
 * Slider whose left-button press and release raise OnClick and OnChangeValue. Neither override
 * calls the Slider base, so the built-in press and release handling is replaced. Presses and
 * releases of other mouse buttons do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Class defining a Slider custom unity component (used prefabs).
    /// </summary>
    public class HSlider : Slider
    {
        public event Action OnClick;
        public event Action OnChangeValue;

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (OnClick != null) OnClick();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (OnChangeValue != null) OnChangeValue();
        }
    }
}
