using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Instructor infraction table: security and efficiency points with their titles, and the
    /// scroll view the infraction rows are added to.
    /// </summary>
    public class HDES_PI_InfractionsTable : AbstractHComponentDescriptor
    {
        public Text securityPointsText;
        public Text securitypoints;
        public Text efficiencyPointsText;
        public Text efficiencyPoints;
        public GameObject infractionsTextGO;
        public GameObject scrollViewContent;
    }
}
