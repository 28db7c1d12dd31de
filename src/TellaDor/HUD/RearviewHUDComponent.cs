/*
 * HUD component holding a blind-spot image and a lane image. Its show method does nothing, and
 * initialization only defers to the base class.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.ZMS;
using TellaDor.Services;
using Sprache;

namespace TellaDor.HUD
{
    public class RearviewHUDComponent : AbstractParametersHComponent
    {
        public Image BlindSpotImage = null;

        public Image LaneImage = null;

        // Only one intance avaialble for each class
        public override string ComponentID
        {
            // Returns the runtime type's full name, so a subclass gets its own ID; an instance of
            // this class reports TellaDor.HUD.RearviewHUDComponent.
            get
            {
                return GetType().ToString();
            }
        }

        //---------------------------------------------
        // METHODS
        //---------------------------------------------

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
        }

        public override void ShowComponent(object screenData)
        {
        }
    }
}
