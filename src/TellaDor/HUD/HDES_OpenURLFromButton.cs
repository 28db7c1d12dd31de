/*
 * Holds a button and two configuration key names: one for whether the button is available, one for
 * its URL.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_OpenURLFromButton : AbstractHComponentDescriptor
    {
        public Button button;
		
		[Tooltip("configuration variable that stores if button is available")]
		public string AvailabilityConfigKey;
		
		[Tooltip("configuration variable that stores one url")]
		public string URLConfigKey;
    }
}
