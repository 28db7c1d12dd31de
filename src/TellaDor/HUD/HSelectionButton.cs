/*
 * Abstract button with left and right arrow buttons and a text label for the current selection;
 * its own click does nothing. Its static ChangeSprite switches any Button to sprite swapping and
 * loads its normal, hover and pressed sprites from an atlas. The sprite set is chosen by the
 * button's position in a group.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Class defining a SelectionButton custom unity component (used prefabs).
    /// </summary>
    public abstract class HSelectionButton : HButton
    {
        public Button LeftArrowButton;
        public Text SelectionValueLabel;
        public Button RightArrowButton;

        public override void ProcessOnClick() {}

        public static void ChangeSprite(Button button, BUTTON_POSITION_SPRITE buttonPosition, SpriteAtlas atlas)
        {
            // The transition is switched even when atlas is null, in which case the sprites are
            // left as they were.
            button.transition = Selectable.Transition.SpriteSwap;

            switch(buttonPosition)
            {
                // ALONE uses the beveled set, FIRST the top set, LAST the bottom set, and any
                // other value the center set. The sprite names are passed exactly as written and
                // must match names in the atlas.
                case BUTTON_POSITION_SPRITE.ALONE:
                    if(atlas != null) {
                        button.image.sprite = atlas.GetSprite("GP_BeveledNormal");
                        // A fresh SpriteState is assigned, so only the highlighted and pressed
                        // sprites are set; the other states stay at their defaults.
                        SpriteState spriteState = new SpriteState();
                        spriteState.highlightedSprite = atlas.GetSprite("GP_BeveledHover");
                        spriteState.pressedSprite = atlas.GetSprite("GP_BeveledPressed");
                        button.spriteState = spriteState;
                    }
                    break;
                case BUTTON_POSITION_SPRITE.FIRST:
                    if(atlas != null)
                    {
                        button.image.sprite = atlas.GetSprite("GP_TopNormal");
                        SpriteState spriteState = new SpriteState();
                        spriteState.highlightedSprite = atlas.GetSprite("GP_TopHover");
                        spriteState.pressedSprite = atlas.GetSprite("GP_TopPressed");
                        button.spriteState = spriteState;
                    }
                    break;
                case BUTTON_POSITION_SPRITE.LAST:
                    if(atlas != null){
                        button.image.sprite = atlas.GetSprite("GP_BottonNormal");
                        SpriteState spriteState = new SpriteState();
                        spriteState.highlightedSprite = atlas.GetSprite("GP_BottonHover");
                        spriteState.pressedSprite = atlas.GetSprite("GP_BottonPressed");
                        button.spriteState = spriteState;
                    }
                    break;
                default:
                    if(atlas != null)
                    {
                        button.image.sprite = atlas.GetSprite("GP_CenterNormal");
                        SpriteState spriteState = new SpriteState();
                        spriteState.highlightedSprite = atlas.GetSprite("GP_CenterHover");
                        spriteState.pressedSprite = atlas.GetSprite("GP_CenterPressed");
                        button.spriteState = spriteState;
                    }
                    break;
            }
        }
    }
}
