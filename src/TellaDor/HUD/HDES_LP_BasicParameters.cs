using System;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The forklift's basic parameters: speed and fork height in LED digits, the fuel, water
    /// temperature and battery bars, and the trip time as MM:SS digits with their colon.
    /// </summary>
    public class HDES_LP_BasicParameters : AbstractHComponentDescriptor
    {
        [Serializable]
        public class LedTime
        {
            public Image MinuteSecondPoints;
            public Image[] NumbersTenMinute;
            public Image[] NumbersUnitMinute;
            public Image[] NumbersTenSecond;
            public Image[] NumbersUnitSecond;
        }

        public LedKilometer Speed;
        public LedKilometer Height;
        public Bar Fuel;
        public Bar WaterTemperature;
        public Bar BatteryStatus;
        public LedTime TimeTravel;
    }
}
