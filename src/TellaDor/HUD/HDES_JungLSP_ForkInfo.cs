/*
 * Descriptor holding scene references for a HUD element: speed, lifter and mass icons, bars and
 * masks, texts for mass, lift and successful loads, and the integer MinHeightShowed. It has no
 * behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_JungLSP_ForkInfo : AbstractHComponentDescriptor
    {
        public Image SpeedIcon;
        public Image LifterIcon;
        public Image SpeedMask;
        public Image SpeedBar;
        public Image LifterMask;
        public Image LifterBar;
        public Image MassMask;
        public Image MilimetersMask;
        public Text MassText;
        public Text LiftText;
        public Text SuccessfullLoadsText;
        public int MinHeightShowed;
    }
}
