using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The brake assistant's image and its colour for each mode.
    /// </summary>
    public class HDES_BrakeAssistant : AbstractHComponentDescriptor
    {
        public Image BrakeAssistant;
        public Color DefaultColor;
        public Color GreenColor;
        public Color YellowColor;
        public Color OrangeColor;
        public Color RedColor;
    }
}
