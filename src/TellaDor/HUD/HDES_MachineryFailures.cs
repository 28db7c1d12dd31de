/*
 * Descriptor holding one image per machinery warning: caution, cooling liquid overheating,
 * transmission and engine oil pressure and temperature, fuel level, warning, engine overheating,
 * hydraulic oil temperature, battery, and transmission and hydraulic failures.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_MachineryFailures : AbstractHComponentDescriptor
    {
        public Image Caution;
        public Image CoolingLiquidOverheating;
        public Image TransmissionOilPressure;
        public Image TransmissionOilTemperature;
        public Image EngineOilPressure;
        public Image EngineOilTemperature;
        public Image FuelLevel;
        public Image Warning;
        public Image EngineOverHeating;
        public Image HydraulicOilTemp;
        public Image Battery;
        public Image TransmissionFailure;
        public Image HydraulicFailure;
    }
}
