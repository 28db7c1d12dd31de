/*
 * Descriptor for an RPM display: mask and icon images, speed unit texts, and a maximum RPM value
 * that defaults to 125.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_RPM : AbstractHComponentDescriptor
    {
        //RPMs

        [Header("RPM")]
        public Image RPMMask;

        public Image RPMIcon;
        public Text[] kmPerHourImages;

        public float maxRPMValue = 125f;
    }
}
