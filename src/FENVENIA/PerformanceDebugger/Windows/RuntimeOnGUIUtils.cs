using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	/// <summary>
	/// Labelled controls of the debugger windows, drawn with GUILayout.
	/// </summary>
	public static class RuntimeOnGUIUtils
	{
		public static void PrintTitle(string title)
		{
			GUILayout.Label(title);
		}

		/// <summary>
		/// A label, a slider from min to max and the value in the given format.
		/// </summary>
		public static void PrintSlider(string label, float value, float min, float max, out float result, string format, float width)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label(label, GUILayout.Width(width));
			result = GUILayout.HorizontalSlider(value, min, max);
			GUILayout.Label(result.ToString(format), GUILayout.Width(width / 2f));
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// A titled slider for each of x, y and z, each between its component of min and max.
		/// </summary>
		public static void PrintVector3Slider(string label, Vector3 value, Vector3 min, Vector3 max, out Vector3 result)
		{
			GUILayout.Label(label);
			PrintSlider("x", value.x, min.x, max.x, out result.x, "0.00", 100f);
			PrintSlider("y", value.y, min.y, max.y, out result.y, "0.00", 100f);
			PrintSlider("z", value.z, min.z, max.z, out result.z, "0.00", 100f);
		}
	}
}
