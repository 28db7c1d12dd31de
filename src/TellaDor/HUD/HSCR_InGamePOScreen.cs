/*
 * A screen that always reports monitor 3, whatever the configuration says. It turns the monitor
 * background off, although it still names "mat_background" as its material.
 */
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    public class HSCR_InGamePOScreen : AbstractHScreen
    {
        #region AbstractHScreen

        public override int GetMonitorIndexForThisScreen()
        {
            return 3;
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
