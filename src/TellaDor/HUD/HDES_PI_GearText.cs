using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The student's current gear as text.
    /// </summary>
    public class HDES_PI_GearText : AbstractHComponentDescriptor
    {
        public Text GearText;
    }
}
