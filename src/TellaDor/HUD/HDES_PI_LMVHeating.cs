using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Instructor heating panel: lamp, switch icon and toggle of the mirror, windshield and
    /// auxiliary heaters.
    /// </summary>
    public class HDES_PI_LMVHeating : AbstractHComponentDescriptor
    {
        public Image mirrorHeatingImage;
        public Image mirrorHeatingIcon;
        public Toggle mirrorHeatingToogle;
        public Image windshieldHeatingImage;
        public Image windshieldHeatingIcon;
        public Toggle windshieldHeatingToogle;
        public Image auxHeatingImage;
        public Image auxHeatingIcon;
        public Toggle auxHeatingToogle;
    }
}
