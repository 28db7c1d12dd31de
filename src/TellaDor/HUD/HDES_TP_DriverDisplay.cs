/*
 * Holds the driver display texts for odometer, distance traveled, average distance, autonomy,
 * current and average fuel consumption and travel time, plus a brand logo.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_TP_DriverDisplay : AbstractHComponentDescriptor
	{
		public Text OdometerText;
		public Text DistanceTraveledText;
		public Text AverageDistanceText;
		public Text AutonomyText;

		public Text CurrentFuelConsumptionText;
		public Text AverageFuelConsumptionText;

		public Text TimeTravelText;
		public Image BrandLogo;
	}
}
