/*
 * Holds the set of images used to show gasoline on the HUD.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_GP_GasolineByImage : AbstractHComponentDescriptor
    {
        public AbstractHComponentDescriptor.ImagesArray gasolineImages;
    }
}
