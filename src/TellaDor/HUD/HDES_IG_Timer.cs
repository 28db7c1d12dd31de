using TMPro;

namespace TellaDor.HUD
{
    /// <summary>
    /// Exercise timer: the text showing the time as mm:ss.
    /// </summary>
    public class HDES_IG_Timer : AbstractHComponentDescriptor
    {
        public TMP_Text TimerText;
    }
}
