/*
 * Holds the limiter and cruise control speed displays with their images, plus a tempomat art
 * image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_TP_OnboardTechnology : AbstractHComponentDescriptor
	{
		public UnitsDisplay LimiterSpeed;
		public UnitsDisplay CruiseControlSpeed;
		public Image LimiterImage;
		public Image CruiseControlImage;
		public Image TempomatArtImage;
	}
}
