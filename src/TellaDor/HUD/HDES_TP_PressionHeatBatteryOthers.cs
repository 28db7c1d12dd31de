/*
 * Holds heat and bar needles plus oil and battery status logos, each with an array of level
 * Images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_TP_PressionHeatBatteryOthers : AbstractHComponentDescriptor
    {
        public Needle HeatNeedle;
        public Needle BarNeedle;
        public Image[] OilOKLevel;
        public Image[] BatteryOkLevel;
        public Image OilOkLogo;
        public Image BatteryOkLogo;
    }
}
