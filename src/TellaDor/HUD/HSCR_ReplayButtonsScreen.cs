/*
 * A screen that always reports monitor 2, whatever the configuration says. It turns the monitor
 * background off, although it still names "mat_background_lines" as its material.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HSCR_ReplayButtonsScreen : AbstractHScreen
    {
        #region AbstractHScreen

        public override int GetMonitorIndexForThisScreen()
        {
            return 2;
        }

        public override bool MustShowMonitorBackground()
        {
            return false;
        }

        public override string GetMaterialBackgroundName()
        {
            return "mat_background_lines";
        }
        #endregion
    }
}
