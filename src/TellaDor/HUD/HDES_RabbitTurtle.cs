/*
 * Descriptor holding the rabbit and turtle mode images.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_RabbitTurtle : AbstractHComponentDescriptor
    {
        public Image rabbit;

        public Image turtle;
    }
}
