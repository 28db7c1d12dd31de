/*
 * Descriptor holding the parking brake and load dump brake images, grouped under a Brakes header
 * in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_Brakes : AbstractHComponentDescriptor
    {
        //BRAKES
        [Header("Brakes")]
        public Image ParkingBrake;
        public Image LoadDumpBrake;
    }
}
