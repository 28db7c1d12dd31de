/*
 * Holds the mode text and the big and small LED gear displays.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_TP_Gear : AbstractHComponentDescriptor
	{
		public Text Mode;
		public LedGearText BigGears;
		public LedGearText LittleGears;
	}
}
