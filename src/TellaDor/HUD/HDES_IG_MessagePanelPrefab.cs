using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// One infraction message: its text and its icon.
    /// </summary>
    public class HDES_IG_MessagePanelPrefab : AbstractHComponentDescriptor
    {
        public Text message;
        public Image icon;
    }
}
