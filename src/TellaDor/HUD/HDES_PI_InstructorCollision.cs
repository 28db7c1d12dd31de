using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Instructor collision category: the enable and disable toggles.
    /// </summary>
    public class HDES_PI_InstructorCollision : AbstractHComponentDescriptor
    {
        public Selectable EnableButton;
        public Selectable DisableButton;
    }
}
