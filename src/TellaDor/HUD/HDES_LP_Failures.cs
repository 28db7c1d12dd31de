/*
 * Holds ten Image references, one per forklift failure or warning lamp, and no logic. Each stays
 * null until assigned, and no field refers to another.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The forklift's failure and warning lamps.
    /// </summary>
    public class HDES_LP_Failures : AbstractHComponentDescriptor
    {
        public Image AirScrubberObstruction;
        public Image Battery;
        public Image BrakeOilPressureWarning;
        public Image Caution;
        public Image EngineFailure;
        public Image EngineOilLevelWarning;
        public Image EngineOilPressureWarning;
        public Image EngineOverheatingFailure;
        public Image TransmissionInterruption;
        public Image WaterOverheating;
    }
}
