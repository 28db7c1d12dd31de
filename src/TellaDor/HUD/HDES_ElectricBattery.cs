/*
 * Descriptor holding a single needle for the battery gauge.
 */
using UnityEngine;
using UnityEngine.UI;
using VehiclePhysics.UI;

namespace TellaDor.HUD
{
    public class HDES_ElectricBattery : AbstractHComponentDescriptor
    {
        public Needle batteryNeedle;
    }
}
