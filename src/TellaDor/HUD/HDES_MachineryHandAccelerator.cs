/*
 * Holds a reference to the Image for the hand accelerator.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_MachineryHandAccelerator : AbstractHComponentDescriptor
    {
        public Image HandAccelerator;
    }
}
