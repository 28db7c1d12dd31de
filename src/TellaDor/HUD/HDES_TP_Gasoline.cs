/*
 * Holds the fuel and engine temperature needles for this gauge.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_TP_Gasoline : AbstractHComponentDescriptor
    {
        public Needle FuelNeedle;
        public Needle EngineTemperatureNeedle;
    }
}
