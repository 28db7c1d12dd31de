/*
 * Descriptor holding a single needle for the econometer gauge.
 */
using UnityEngine;
using UnityEngine.UI;
using VehiclePhysics.UI;

namespace TellaDor.HUD
{
    public class HDES_ElectricEconometer : AbstractHComponentDescriptor
    {
        public Needle econometerNeedle;
    }
}
