using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Infraction counters: the panel, one bar per security infraction and per efficiency error,
    /// and the two counts.
    /// </summary>
    public class HDES_IG_InfractionsBar : AbstractHComponentDescriptor
    {
        public GameObject InfractionPanel;
        public Image[] infractionBars;
        public Image[] errorBars;
        public Text counterInfraction;
        public Text counterError;
    }
}
