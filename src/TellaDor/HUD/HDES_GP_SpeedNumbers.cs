using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Speed shown as a number.
    /// </summary>
    public class HDES_GP_SpeedNumbers : AbstractHComponentDescriptor
    {
        public Text speedNumbers;
    }
}
