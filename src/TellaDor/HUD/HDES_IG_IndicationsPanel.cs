using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Indication panel: the body faded in and out, its text and its icon.
    /// </summary>
    public class HDES_IG_IndicationsPanel : AbstractHComponentDescriptor
    {
        public CanvasGroup indicationBody;
        public Text indicationText;
        public Image indicationImage;
    }
}
