using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The instructor's title bar: the vehicle and scenario title.
    /// </summary>
    public class HDES_PI_GeneralPanel : AbstractHComponentDescriptor
    {
        public Text Title;
    }
}
