/*
 * Holds the LED tachometer reference used by this HUD component.
 */
using UnityEngine;

namespace TellaDor.HUD
{
	public class HDES_TP_LedRPM : AbstractHComponentDescriptor
	{
		public LedLoaderTachometer Tachometer;
	}
}
