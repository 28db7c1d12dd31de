using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The instructor's infraction list: the row prefab, the scroll content the rows go into, and
    /// the security and efficiency point labels and counters.
    /// </summary>
    public class HDES_PI_InfractionsTable : AbstractHComponentDescriptor
    {
        public GameObject infractionsTextGO;
        public GameObject scrollViewContent;

        public Text securityPointsText;
        public Text securitypoints;
        public Text efficiencyPointsText;
        public Text efficiencyPoints;
    }
}
