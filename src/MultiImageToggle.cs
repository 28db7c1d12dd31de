/*
 * Toggle whose ColorTint transition recolors a set of Graphics rather than only targetGraphic. The
 * target gets the state color, and every other graphic gets a paired color, both scaled by
 * colorMultiplier. Its pairing matches MultiImageButton except that Selected pairs with
 * normalColor. The set of graphics is gathered once on first use and cached.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MultiImageToggle : Toggle
{
    private Graphic[] m_graphics = null;

    protected Graphic[] Graphics
    {
        get
        {
            if (m_graphics == null)
            {
                // GetComponentsInChildren includes the target's own object and skips inactive
                // children. Because the array is cached, graphics added or activated later are
                // never recolored.
                m_graphics = targetGraphic.transform.GetComponentsInChildren<Graphic>();
            }
            return m_graphics;
        }
    }

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        Color targetColor;
        Color invertedTargetColor;
        // Any state not listed here uses black.
        switch (state)
        {
            case Selectable.SelectionState.Normal:
                targetColor = this.colors.normalColor;
                invertedTargetColor = this.colors.highlightedColor;
                break;
            case Selectable.SelectionState.Highlighted:
                targetColor = this.colors.highlightedColor;
                invertedTargetColor = this.colors.normalColor;
                break;
            case Selectable.SelectionState.Pressed:
                targetColor = this.colors.pressedColor;
                invertedTargetColor = this.colors.highlightedColor;
                break;
            case Selectable.SelectionState.Disabled:
                targetColor = this.colors.disabledColor;
                invertedTargetColor = this.colors.disabledColor;
                break;
            // Selected gives the target selectedColor and the other graphics normalColor, where
            // MultiImageButton uses highlightedColor.
            case Selectable.SelectionState.Selected:
                targetColor = this.colors.selectedColor;
                invertedTargetColor = this.colors.normalColor;
                break;
            default:
                targetColor = Color.black;
                invertedTargetColor = Color.black;
                break;
        }

        // Nothing is recolored while the object is inactive in the hierarchy. Any transition mode
        // other than ColorTint throws NotSupportedException.
        if (gameObject.activeInHierarchy)
        {
            switch (this.transition)
            {
                case Selectable.Transition.ColorTint:
                    this.ColorTween(targetColor * this.colors.colorMultiplier, invertedTargetColor * this.colors.colorMultiplier, instant);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// instant is accepted but not used, since colors are assigned directly. Returning on a null
    /// targetGraphic also keeps Graphics from being built from it.
    /// </summary>
    private void ColorTween(Color targetColor, Color invertedTargetColor, bool instant)
    {
        if (targetGraphic == null)
            return;

        foreach (Graphic graphic in Graphics)
        {
            // Example: in the Normal state with colorMultiplier 1, the target gets normalColor and
            // every other graphic gets highlightedColor.
            if (graphic == targetGraphic)
            {
                graphic.color = targetColor;
            }
            else
            {
                graphic.color = invertedTargetColor;
            }
        }
    }
}
