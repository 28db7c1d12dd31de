using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Instructor traffic intensity toggles: none, few, medium and many.
    /// </summary>
    public class HDES_PI_TrafficIntensity : AbstractHComponentDescriptor
    {
        public Selectable noneTrafficButton;
        public Selectable fewTrafficButton;
        public Selectable mediumTrafficButton;
        public Selectable manyTrafficButton;
    }
}
