/*
 * A screen that always reports monitor 0, whatever the configuration says. It turns the monitor
 * background off, although it still names "mat_background" as its material.
 */
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    public class HSCR_TelemetryAndCamScreen : AbstractHScreen
    {
        #region AbstractHScreen

        public override int GetMonitorIndexForThisScreen()
        {
            return 0;
        }

        public override bool MustShowMonitorBackground()
        {
            return false;
        }

        public override string GetMaterialBackgroundName()
        {
            return "mat_background";
        }
        #endregion
    }


}
