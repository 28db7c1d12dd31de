/*
 * Descriptor holding the fuel failure and motor failure images.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BP_Breakdown : AbstractHComponentDescriptor
    {
        public Image FuelFailure;
        public Image MotorFailure;
    }
}
