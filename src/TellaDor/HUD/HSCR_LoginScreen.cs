/*
 * A screen that always requests the monitor background with the "mat_background" material.
 */
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    public class HSCR_LoginScreen : AbstractHScreen
    {
        #region AbstractHScreen

        public override bool MustShowMonitorBackground()
        {
            return true;
        }

        public override string GetMaterialBackgroundName()
        {
            return "mat_background";
        }
        #endregion
    }
}
