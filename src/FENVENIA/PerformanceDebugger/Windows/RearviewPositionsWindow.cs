/*
 * A runtime tuning panel for a fixed list of rear-view objects looked up by name. DoStart finds
 * each object that exists and records its starting scale, taken from localScale.x. Each
 * PrintWindow draws scale, position and rotation sliders for every found object and writes the
 * slider results straight back to its transform, keeping the scale in the dictionary. "Write To
 * File" dumps each object's current transform as semicolon-separated lines to a temporary CSV.
 */
using System.Collections.Generic;
using System.Linq;
using FENVENIA.PerformanceDebugger.FileManagers;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	public class RearviewPositionsWindow : BaseWindow
	{
		private Vector2 scrollPosition = Vector2.zero;
		/// <summary>
		/// Names searched with GameObject.Find; any that are not in the scene are skipped.
		/// </summary>
		private List<string> rvNames = new List<string>()
		{
			"RearViewLeft_bn",
			"RearViewRight_bn",
			"RearViewFrontSup_bn",
			"RearViewLatSup_bn",
			"RearviewBackInterior_bn",
			"RearviewFrontInterior_bn",
			"RearViewCenter_bn",
			"RearViewMid_bn"
		};
		/// <summary>
		/// Maps each found object to its uniform scale factor, which is applied to all three axes
		/// when drawn.
		/// </summary>
		private Dictionary<GameObject, float> rearViews = new Dictionary<GameObject, float>();

		protected override Vector2 WindowSize() => new Vector2(350.0f, 600.0f);

		protected override void DoStart()
		{
			// Clearing first lets DoStart run again without Dictionary.Add throwing on an object
			// already present.
			rearViews.Clear();
			foreach (var rvName in rvNames)
			{
				LoadRearview(rvName);
			}
		}

		private void LoadRearview(string rvName)
		{
			GameObject go = GameObject.Find(rvName);
			if (go == null) return;
			// Only the x axis is read, so a non-uniform starting scale such as (1, 2, 1) becomes 1
			// on every axis after the first draw.
			rearViews.Add(go, go.transform.localScale.x);
		}

		protected override void PrintWindow()
		{
			scrollPosition = GUILayout.BeginScrollView(scrollPosition);

			for (int i = 0; i < rearViews.Count; i++)
			{
				// Keys are reached by index through ElementAt, which walks the key collection for
				// each i.
				GameObject go = rearViews.Keys.ElementAt(i);
				float scale = rearViews[go];
				Vector3 localPosition = go.transform.localPosition;
				Vector3 localEulerAngles = go.transform.localEulerAngles;

				RuntimeOnGUIUtils.PrintTitle(go.name.Replace("_bn", ""));
				RuntimeOnGUIUtils.PrintSlider("Scale", rearViews[go], 0f, 2f, out scale, "0.00", width: 100f);
				// Bounds are the live position plus or minus 2 on each axis, recomputed every
				// draw, so the range moves along with the object.
				RuntimeOnGUIUtils.PrintVector3Slider("Position", go.transform.localPosition, go.transform.localPosition + Vector3.one * -2f, go.transform.localPosition + Vector3.one * 2f, out localPosition);
				RuntimeOnGUIUtils.PrintVector3Slider("Rotation", go.transform.localEulerAngles, Vector3.zero, Vector3.one * 359f, out localEulerAngles);

				// All slider results are written back every draw, whether or not a slider moved.
				rearViews[go] = scale;
				go.transform.localPosition = localPosition;
				go.transform.localEulerAngles = localEulerAngles;
				go.transform.localScale = Vector3.one * scale;
			}

			GUILayout.EndScrollView();
			if (GUILayout.Button("Write To File")) WriteFile();
		}

		private void WriteFile()
		{
			List<string> lines = new List<string>();
			lines.Add("Rearview Options");
			foreach (GameObject go in rearViews.Keys)
			{
				lines.AddRange(WriteRearview(go, rearViews[go]));
			}

			// Lines are collected first: a header line, then four lines per object, from name and
			// position to rotation and scale.
			WriteTempFileUtils.WriteFile("Temp/CameraAndRearviews.csv", lines);
		}
		private List<string> WriteRearview(GameObject rearview, float scale)
		{
			List<string> lines = new List<string>();
			lines.Add(rearview.name);
			// Components are joined with ';' using default number formatting.
			lines.Add("Local Position;" + rearview.transform.localPosition.x + ";" + rearview.transform.localPosition.y + ";" + rearview.transform.localPosition.z);
			lines.Add("Local Rotation;" + rearview.transform.localEulerAngles.x + ";" + rearview.transform.localEulerAngles.y + ";" + rearview.transform.localEulerAngles.z);
			lines.Add("Scale Factor;" + scale);
			return lines;
		}
	}
}
