/*
 * A messaging-capable screen that uses the "mat_background_lines" monitor background; its
 * ShowScreen adds nothing to the base behaviour. InterludeData is a PopUpData subtype with no
 * members of its own.
 */
using UnityEngine;
using Zenject;
using TellaDor.Services;

namespace TellaDor.HUD
{
    public class HSCR_InterludeScreen : AbstractHScreenWithMessagingSupport
    {
        #region AbstractHScreen
        public override void ShowScreen(object screenData)
        {
            base.ShowScreen(screenData);
            if (screenData == null) return;
        }

        public override bool MustShowMonitorBackground()
        {
            return true;
        }

        public override string GetMaterialBackgroundName()
        {
            return "mat_background_lines";
        }
        #endregion
    }

    public class InterludeData : PopUpData
    {
        #region Constructor
        public InterludeData()
        {

        }
        #endregion
    }
}
