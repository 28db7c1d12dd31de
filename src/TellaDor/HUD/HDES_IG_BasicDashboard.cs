using TMPro;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// Basic in-game dashboard: speed, rpm, gear, automatic gear letter and retarder level.
    /// </summary>
    public class HDES_IG_BasicDashboard : AbstractHComponentDescriptor
    {
        public UnitsDisplay velocity;
        public UnitsDisplay rpm;
        public LedGearTMPText gears;
        public LedGearTMPText littleGear;
        public CanvasGroup RetarderCanvas;
        public TMP_Text RetarderText;
    }
}
