/*
 * A screen that always reports monitor 1, ignoring the configuration, and shows the
 * "mat_background" monitor background only when showMonitor is set.
 */
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    public class HSCR_SimulatorSessions : AbstractHScreen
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

        public override int GetMonitorIndexForThisScreen()
        {
            return 1;
        }
        #endregion
    }
}
