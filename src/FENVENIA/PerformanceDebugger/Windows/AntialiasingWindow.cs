/*
 * Lets the user pick the post-processing antialiasing mode and adjust the FXAA, SMAA or TAA
 * options for that mode. The chosen values are copied onto every PostProcessLayer found at start.
 * DoStart gathers the layers and the enum names the toolbars need. Each PrintWindow pass draws the
 * mode toolbar, then only the section for the selected mode, then calls Apply, so the layers
 * follow the controls on every draw. Options for modes that are not shown are still written,
 * keeping their last values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using static UnityEngine.Rendering.PostProcessing.PostProcessLayer;
using static UnityEngine.Rendering.PostProcessing.SubpixelMorphologicalAntialiasing;

namespace FENVENIA.PerformanceDebugger.Windows
{
	public class AntialiasingWindow : BaseWindow
	{
		/// <summary>
		/// Filled once in DoStart, so layers added to the scene later are not in it.
		/// </summary>
		private List<PostProcessLayer> layers = new List<PostProcessLayer>();

		private Vector2 scroll = Vector2.zero;
		
		// Common
		private Antialiasing mode = Antialiasing.TemporalAntialiasing;

		// FXAA
		private bool fastMode = false;
		private bool keepAlpha = false;
		
		// SMAA
		private Quality quality = Quality.High;
		string[] antialiasingNames;
		string[] qualityNames;
		bool ultraQuality;
		
		// HDR_FXAA
		string[] hdrModeNames;

		// TAA - TemporalAntialiasing
		private float jitterSpread = 0.75f;
		private float stationaryBlending = 0.95f;
		private float motionBlending = 0.85f;
		private float sharpness = 0.25f;
		
		string[] qualityPresetNames;
		string[] edgeDetectionNames;
		string[] jitterPatternNames;
		string[] neighborMaxSupportNames;
		string[] neighborhoodNames;

		protected override Vector2 WindowSize()
		{
			return new Vector2(600, 450);
		}

		protected override void DoStart()
		{
			layers.AddRange(FindObjectsOfType<PostProcessLayer>());
			// GetNames returns names in value order, and the toolbar index is cast straight back
			// to the enum. That only lines up while the enum values run 0, 1, 2 and so on without
			// gaps.
			antialiasingNames = Enum.GetNames(typeof(Antialiasing));
			qualityNames = Enum.GetNames(typeof(Quality));
		}

		protected override void PrintWindow()
		{
			scroll = GUILayout.BeginScrollView(scroll);
			
			PrintCommon();
			if (mode == Antialiasing.FastApproximateAntialiasing)
				PrintFXAA();
			if (mode == Antialiasing.SubpixelMorphologicalAntialiasing)
				PrintSMAA();
			if (mode == Antialiasing.TemporalAntialiasing)
				PrintTAA();

			GUILayout.EndScrollView();
			
			// Runs after the controls are drawn, so a change made in this pass reaches the layers
			// at once.
			Apply();
		}

		private void PrintCommon()
		{
			GUILayout.BeginHorizontal(GUI.skin.box);
			GUILayout.Label("Common");
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal(GUI.skin.box);
			// The width of 600 matches the window width returned by WindowSize.
			mode = (Antialiasing)GUILayout.Toolbar((int)mode, antialiasingNames, GUILayout.Width(600));
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal(GUI.skin.box);
			GUILayout.EndHorizontal();
		}

		private void PrintFXAA()
		{
			GUILayout.BeginHorizontal(GUI.skin.box);
			GUILayout.Label("Fast Approximate");
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal(GUI.skin.box);
			fastMode = GUILayout.Toggle(fastMode, "Fast Mode");
			keepAlpha = GUILayout.Toggle(keepAlpha, "Keep Alpha");
			GUILayout.EndHorizontal();
		}

		private void PrintSMAA()
		{
			GUILayout.BeginHorizontal(GUI.skin.box);
			GUILayout.Label("SubPixel Morphological");
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal(GUI.skin.box);
			// Relies on the same index-to-enum cast, so Quality's values must also run from 0
			// without gaps.
			quality = (Quality)GUILayout.Toolbar((int)quality, qualityNames);
			GUILayout.EndHorizontal();
		}

		private void PrintTAA()
		{
			GUILayout.BeginHorizontal(GUI.skin.box);
			GUILayout.Label("Temporal");
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal(GUI.skin.box);
			GUILayout.Label("Jitter Spread");
			jitterSpread = GUILayout.HorizontalSlider(jitterSpread, 0.1f, 1f);
			// The "0.00" format shows two decimals, for example 0.75 for the default spread.
			GUILayout.Label(jitterSpread.ToString("0.00"));
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal(GUI.skin.box);
			GUILayout.Label("Stationary Blending");
			stationaryBlending = GUILayout.HorizontalSlider(stationaryBlending, 0f, 0.99f);
			GUILayout.Label(stationaryBlending.ToString("0.00"));
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal(GUI.skin.box);
			GUILayout.Label("Motion Blending");
			motionBlending = GUILayout.HorizontalSlider(motionBlending, 0f, 0.99f);
			GUILayout.Label(motionBlending.ToString("0.00"));
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal(GUI.skin.box);
			GUILayout.Label("Sharpness");
			sharpness = GUILayout.HorizontalSlider(sharpness, 0f, 3f);
			GUILayout.Label(sharpness.ToString("0.00"));
			GUILayout.EndHorizontal();
		}

		private void Apply()
		{
			// Writes every setting on each call, including those of inactive modes. With no layers
			// found it does nothing.
			foreach (var layer in layers)
			{
				layer.antialiasingMode = mode;
				layer.fastApproximateAntialiasing.fastMode = fastMode;
				layer.fastApproximateAntialiasing.keepAlpha = keepAlpha;
				layer.subpixelMorphologicalAntialiasing.quality = quality;
				layer.temporalAntialiasing.jitterSpread = jitterSpread;
				layer.temporalAntialiasing.stationaryBlending = stationaryBlending;
				layer.temporalAntialiasing.motionBlending = motionBlending;
				layer.temporalAntialiasing.sharpness = sharpness;
			}
		}

	}
}
