using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Instructor consumption texts: the current and the average fuel consumption.
    /// </summary>
    public class HDES_PI_ConsumptionText : AbstractHComponentDescriptor
    {
        public Text CurrentConsumptionText;
        public Text AVGConsumptionText;
    }
}
