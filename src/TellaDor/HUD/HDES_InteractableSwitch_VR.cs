/*
 * Extends the button descriptor with an ActionOff action id, which defaults to 1.
 */
using Rewired;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_InteractableSwitch_VR : HDES_InteractableButton_VR
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int ActionOff = 1;
    }
}
