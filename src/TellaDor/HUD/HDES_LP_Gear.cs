using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The forklift's gear panel: automatic/manual mode, direction (reverse, neutral, forward) and
    /// one lamp per gear; the mode lamps are optional.
    /// </summary>
    public class HDES_LP_Gear : AbstractHComponentDescriptor
    {
        public Image Automatic;
        public Image Manual;
        public Image Reverse;
        public Image Neutral;
        public Image Forward;
        public Image[] Gears;
    }
}
