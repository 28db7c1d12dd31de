/*
 * Descriptor holding the odometer, distance traveled, average distance and travel time texts.
 */
using UnityEngine.UI;
using VehiclePhysics.UI;

namespace TellaDor.HUD
{
    public class HDES_ElectricDriverDisplay : AbstractHComponentDescriptor
    {
        public Text OdometerText;
        public Text DistanceTraveledText;
        public Text AverageDistanceText;
        public Text TimeTravelText;
    }
}
