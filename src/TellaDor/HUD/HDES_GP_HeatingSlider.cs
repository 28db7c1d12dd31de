using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Engine temperature shown as a slider.
    /// </summary>
    public class HDES_GP_HeatingSlider : AbstractHComponentDescriptor
    {
        public Slider heatingSlider;
    }
}
