/*
 * A screen that adds no behaviour beyond always requesting the monitor background with the
 * "mat_background" material.
 */
namespace TellaDor.HUD
{
    public class HSCR_BlackEmptyScreen : AbstractHScreen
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
