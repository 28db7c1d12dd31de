/*
 * A screen that turns the whole base lifecycle into no-ops: initializing, showing, hiding,
 * stacking and registering do nothing, and both selection properties return null. As a result no
 * components are built from descriptors. It still requests the "mat_background" monitor background
 * and always reports monitor 1, ignoring the configuration.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HSCR_EmptyScreen : AbstractHScreen
    {
        public override GameObject defaultSelectedObjectInScreen { get { return null; } }
        public override GameObject lastSelectedObjectInScreen { get { return null; } }
        public override void InitializeScreen()
        {
        }
        
        public override void ShowScreen(object screenData)
        {
        }
        
        public override void HideScreen()
        {
        }

        public override void GoBack()
        {
        }

        public override void GoFront()
        {
        }

        [System.Obsolete]
        public override bool MustShowStudentInfo()
        {
            return false;
        }

        public override bool MustShowMonitorBackground()
        {
            return true;
        }

        public override string GetMaterialBackgroundName()
        {
            return "mat_background";
        }

        public override void RegisterComponent(IHComponent component)
        {
        }

        public override int  GetMonitorIndexForThisScreen()
        {
 	        return 1; 
        }
    }
}
