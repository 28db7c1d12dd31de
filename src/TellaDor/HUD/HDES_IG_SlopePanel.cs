using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// In-game slope panel: the slope sign and the slope value text under it.
    /// </summary>
    public class HDES_IG_SlopePanel : AbstractHComponentDescriptor
    {
        public GameObject SlopeSign;
        public GameObject INFSlope;
    }
}
