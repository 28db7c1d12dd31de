/*
 * Descriptor holding eleven named light images and an array created with eleven empty slots. The
 * inspector fills the array independently of the named fields.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_LMVAutomaticInflation : AbstractHComponentDescriptor
    {
        public Image inflationOnLight;
        public Image roadLight;
        public Image trailLight;
        public Image sandLight;
        public Image criticLight;
        public Image burstLight;
        public Image speedLight;
        public Image loadLight;
        public Image emptyLight;
        public Image longLight;
        public Image shortLight;
        public Image[] lights = new Image[11];
    }
}
