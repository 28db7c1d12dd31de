using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Instructor cargo viscosity choice: one instructor button per level.
    /// </summary>
    public class HDES_PI_ChargeViscosity : AbstractHComponentDescriptor
    {
        public Selectable LowViscositySelectable;
        public Selectable MidViscositySelectable;
        public Selectable HighViscositySelectable;
    }
}
