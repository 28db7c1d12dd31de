/*
 * ScriptableObject grouping a background flag, a position, statistics screen data and exercise
 * results for an info screen.
 */
using UnityEngine;
using TellaDor.Services;

namespace TellaDor.HUD
{
	public class HUDInfoScreenData : ScriptableObject
	{
		public bool background;
		public Vector3 position;
		public HUDExcerciseStatisticsScreenData statsScreenData;
		public ExerciseResult exerciseResults;
	}
}
