/*
 * Holds the set of images used to show engine heating on the HUD.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_GP_EngineHeatingByImage : AbstractHComponentDescriptor
    {
        public AbstractHComponentDescriptor.ImagesArray engineHeatingImages;
    }
}
