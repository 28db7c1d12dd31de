/*
 * A screen that shows the "mat_background" monitor background only when showMonitor is set, and
 * otherwise behaves like the base screen.
 */
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    public class HSCR_SessionTimeScreen : AbstractHScreen
    {
        public bool showMonitor;
        #region AbstractHScreen

        public override bool MustShowMonitorBackground()
        {
            return showMonitor;
        }

        public override string GetMaterialBackgroundName()
        {
            return "mat_background";
        }
        #endregion
    }
}
