/*
 * A screen whose monitor background is controlled by ShowMonitorBackground, which is off by
 * default, and uses the "mat_background_lines" material.
 */
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
	public class HSCR_FreePractice : AbstractHScreen
	{
		public bool ShowMonitorBackground = false;

		#region AbstractHScreen

		public override bool MustShowMonitorBackground()
		{
			return ShowMonitorBackground;
		}

		public override string GetMaterialBackgroundName()
		{
			return "mat_background_lines";
		}
		#endregion
	}
}
