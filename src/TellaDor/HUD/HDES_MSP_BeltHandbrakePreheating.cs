using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Machinery lamps of the seat belt, the handbrake and the engine preheating.
    /// </summary>
    public class HDES_MSP_BeltHandbrakePreheating : AbstractHComponentDescriptor
    {
        public Image Belt;
        public Image Handbrake;
        public Image Preheating;
    }
}
