/*
 * Descriptor holding the full beam light image and both blinker images.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BP_Lights : AbstractHComponentDescriptor
    {
        public Image FullBeamLights;

        public Image LeftBlinker;
        public Image RightBlinker;
    }
}
