/*
 * Holds Image references for eleven light indicators, including beam, fog, position, front and
 * rear work lights, rotary light, warning and both blinkers.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_TP_Lights : AbstractHComponentDescriptor
	{
		public Image BeamLights;
		public Image FullBeamLights;
		public Image FrontFogLights;
		public Image RearFogLights;
		public Image PositionLights;
		public Image FrontWorkLights;
		public Image RearWorkLights;
		public Image RotaryLight;
		public Image Warning;
		public Image LeftBlinker;
		public Image RightBlinker;
	}
}
