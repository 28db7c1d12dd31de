/*
 * Holds eight lamp Image references and no logic. Each stays null until assigned, and no field
 * name repeats one in HDES_LP_Failures.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Forklift warning lamps.
    /// </summary>
    public class HDES_LP_LightIndicators : AbstractHComponentDescriptor
    {
        public Image FootSwitchRequired;
        public Image HighTemperature;
        public Image MotorFailure;
        public Image OilPressure;
        public Image ParkingBreak;
        public Image SeatBelt;
        public Image SlowSpeedMode;
        public Image Warning;
    }
}
