/*
 * Base for instructor HUD components that can be collapsed or removed by category. After base
 * initialization, CheckCategoryAvailability sets Available. ShowComponent then either destroys the
 * root panel of an unavailable component or hooks the category button to ShowOrHideComponent. Each
 * click flips openingState, shows or hides every category option, and turns the opening sprite by
 * 180 degrees.
 */
using TellaDor.ZMS;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// This is the parent for all instructor HUD components
    /// </summary>
    public abstract class InstructorHComponent : AbstractHComponent
    {
        /// <summary>
        /// Set by CheckCategoryAvailability, which subclasses may override; ShowComponent reads it
        /// on every show.
        /// </summary>
        protected bool Available;
        /// <summary>
        /// Starts true, so the first click hides the options.
        /// </summary>
        private bool openingState = true;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            CheckCategoryAvailability();
        }

        public override void ShowComponent(object screenData)
        {
            if (!Available)
            {
                RemoveCategory();
                return;
            }
            else if (ObjectUtil.IsNotNull(ComponentDescriptor.CategoryComponent))
            {
                // The listener is removed before it is added on every show, so one click toggles once.
                ComponentDescriptor.CategoryComponent.CategoryButton.onClick.RemoveListener(ShowOrHideComponent);
                ComponentDescriptor.CategoryComponent.CategoryButton.onClick.AddListener(ShowOrHideComponent);
            }
        }

        private void RemoveCategory()
        {
            // Deactivated first so it vanishes immediately, because Destroy only takes effect at
            // the end of the frame.
            ComponentDescriptor.RootPanel.gameObject.SetActive(false);
            UnityEngine.GameObject.Destroy(ComponentDescriptor.RootPanel.gameObject);
        }

        protected void ShowOrHideComponent()
        {
            openingState = !openingState;

            foreach (GameObject option in ComponentDescriptor.CategoryComponent.CategoryOptions)
                option.SetActive(openingState);

            // Rotates 180 degrees about the sprite's own position, so two clicks bring it back to
            // where it started.
            ComponentDescriptor.CategoryComponent.OpeningSprite.rectTransform.RotateAround(
                ComponentDescriptor.CategoryComponent.OpeningSprite.rectTransform.position, 
                new Vector3(0, 0, 1), 180);
        }

        protected virtual void CheckCategoryAvailability()
        {
            Available = true; //available by default if not specified
        }
    }
}
