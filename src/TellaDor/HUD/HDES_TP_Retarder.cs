/*
 * Holds the retarder logo, an array of level images, the torque image and the level text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_TP_Retarder : AbstractHComponentDescriptor
    {
        public Image RetarderLogo;
        public Image[] RetarderLevels;
        public Image RetarderTorque;
        public Text RetarderTextLevel;
    }
}
