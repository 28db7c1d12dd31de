/*
 * Holds the icon, message text, time text and button of one infraction row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_InfractionRowButton : AbstractHComponentDescriptor
    {
        public Image icon;
        public Text message;
        public Text infractionTime;

        public Button button;
    }
}
