/*
 * An in-game IMGUI panel that shows Unity's QualitySettings and lets the user change them at
 * runtime. DoStart copies the editable numeric settings into fields once, and PrintWindow draws
 * collapsible sections inside one scroll view, each gated by its own show flag. Enum and preset
 * settings are applied as soon as their button is pressed. Numeric settings are typed into text
 * boxes that only update the cached field; QualitySettings changes only when that row's Set is
 * pressed. Labels always read the live setting, so a label and its text box can differ, and the
 * cached fields are not re-read after DoStart (for example after a quality level change).
 */
using FENVENIA.PerformanceDebugger.FileManagers;
using System;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
	public class QualitySettingsWindow : BaseWindow
	{
		/// <summary>
		/// Fixed panel size handed to the base window through WindowSize; sections that do not fit
		/// are reached through the scroll view.
		/// </summary>
		private Vector2 size = new Vector2(300.0f, 210.0f);
		private Vector2 scrollPosition = Vector2.zero;

		/// <summary>
		/// Foldout flags, all collapsed at first; each is flipped by its section's header button.
		/// </summary>
		private bool showQualityLevel = false;

		private bool showAnisotropic = false;
		private bool showAntialiasing = false;

		private bool showLOD = false;
		/// <summary>
		/// Edit buffers for the text boxes, seeded from QualitySettings by the matching *Start
		/// method.
		/// </summary>
		private float lodBias = 0.0f;
		private int maximumLODLevel = 0;

		private bool showShadows = false;
		private float shadowDistance = 0.0f;
		private float shadowNearPlaneOffset = 0.0f;
		private int shadowCascades = 0;
		private float shadowCascade2Split = 0.0f;
		private Vector3 shadowCascade4Split = Vector3.zero;

		private bool showVSync = false;
		private int vSyncCount = 0;

		private bool showLighs = false;
		private int pixelLightCount = 0;

		private bool showMiscelanea = false;
		private int maxQueuedFrames = 0;

		protected override Vector2 WindowSize()
		{
			return size;
		}

		/// <summary>
		/// Only settings edited through text boxes need seeding; the button-driven settings and the
		/// reflection-probe toggle read QualitySettings directly on each draw.
		/// </summary>
		protected override void DoStart()
		{
			LODStart();
			ShadowsStart();
			VSyncStart();
			LightsStart();
			MiscelaneaStart();
		}

		protected override void PrintWindow()
		{
			// BeginScrollView returns the updated offset, and storing it keeps the scroll position
			// from one draw to the next; it must be paired with the EndScrollView below.
			scrollPosition = GUILayout.BeginScrollView(scrollPosition);
			PrintQualityLevel();
			PrintAnisotropic();
			PrintAntialiasing();
			PrintLOD();
			PrintShadows();
			PrintVSync();
			PrintLighs();
			PrintMiscelanea();
			GUILayout.EndScrollView();
		}

		private void PrintQualityLevel()
		{
			GUILayout.BeginHorizontal();
			// The flag is flipped before the check below, so a click opens or closes the section
			// in the same draw.
			if (GUILayout.Button(showQualityLevel ? OpenSymbol : ClosedSymbol, GUILayout.Width(FoldoutSize))) showQualityLevel = !showQualityLevel;
			GUILayout.Label("Quality Level");
			GUILayout.EndHorizontal();
			if (!showQualityLevel) return;


			GUILayout.BeginHorizontal();
			// The current level is used as an index into the names array to show its label next to
			// its number.
			GUILayout.Label($"Quality Level: {QualitySettings.GetQualityLevel()}: {QualitySettings.names[QualitySettings.GetQualityLevel()]}");
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();

			// The true argument asks Unity to also apply the expensive changes that come with a
			// level switch.
			if (GUILayout.Button("▲")) QualitySettings.IncreaseLevel(true);
			if (GUILayout.Button("▼")) QualitySettings.DecreaseLevel(true);
			GUILayout.EndHorizontal();
		}
		private void PrintAnisotropic()
		{
			GUILayout.BeginHorizontal();
			if (GUILayout.Button(showAnisotropic ? OpenSymbol : ClosedSymbol, GUILayout.Width(FoldoutSize))) showAnisotropic = !showAnisotropic;
			GUILayout.Label("Anisotropic");
			GUILayout.EndHorizontal();
			if (!showAnisotropic) return;
			GUILayout.BeginHorizontal();
			GUILayout.Label("Anisotropic Level: " + QualitySettings.anisotropicFiltering);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			// Each button assigns its value at once; the label above shows the result on the next
			// draw.
			if (GUILayout.Button("Disable")) QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
			if (GUILayout.Button("Enable")) QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
			if (GUILayout.Button("Force Enable")) QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
			GUILayout.EndHorizontal();
		}
		private void PrintAntialiasing()
		{
			GUILayout.BeginHorizontal();
			if (GUILayout.Button(showAntialiasing ? OpenSymbol : ClosedSymbol, GUILayout.Width(FoldoutSize))) showAntialiasing = !showAntialiasing;
			GUILayout.Label("Antialiasing");
			GUILayout.EndHorizontal();
			if (!showAntialiasing) return;
			GUILayout.BeginHorizontal();
			GUILayout.Label("Antialiasing Level: " + QualitySettings.antiAliasing);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			// The buttons limit antialiasing to the sample counts 0, 2, 4 and 8.
			if (GUILayout.Button("0")) QualitySettings.antiAliasing = 0;
			if (GUILayout.Button("2")) QualitySettings.antiAliasing = 2;
			if (GUILayout.Button("4")) QualitySettings.antiAliasing = 4;
			if (GUILayout.Button("8")) QualitySettings.antiAliasing = 8;
			GUILayout.EndHorizontal();
		}
		private void LODStart()
		{
			// Copies the live LOD values into the edit buffers so the text boxes start with the
			// current settings.
			lodBias = QualitySettings.lodBias;
			maximumLODLevel = QualitySettings.maximumLODLevel;
		}
		private void PrintLOD()
		{
			GUILayout.BeginHorizontal();
			if (GUILayout.Button(showLOD ? OpenSymbol : ClosedSymbol, GUILayout.Width(FoldoutSize))) showLOD = !showLOD;
			GUILayout.Label("LOD");
			GUILayout.EndHorizontal();
			if (!showLOD) return;

			// Bias row first, then maximum level row, each on its own horizontal line.
			PrintLODBias();
			PrintLODLevel();
		}

		private void PrintLODLevel()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label($"LOD Maximum Level: {QualitySettings.maximumLODLevel}");
			// The buffer is parsed again every frame. Empty or non-numeric text keeps the
			// previous value.
			maximumLODLevel = ParseInt(GUILayout.TextArea(maximumLODLevel.ToString()), maximumLODLevel);
			// Only this button writes the buffer into QualitySettings; typing alone changes
			// nothing in the engine.
			if (GUILayout.Button("Set", GUILayout.Width(SetSize))) QualitySettings.maximumLODLevel = maximumLODLevel;
			GUILayout.EndHorizontal();
		}

		private void PrintLODBias()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label($"LOD Bias: {QualitySettings.lodBias}");
			// The box is re-filled from the buffer on each draw, and ParseField decides what the
			// typed text turns into; the label beside it keeps the live value.
			lodBias = ParseField(GUILayout.TextArea(lodBias.ToString()), lodBias);
			if (GUILayout.Button("Set", GUILayout.Width(SetSize))) QualitySettings.lodBias = lodBias;
			GUILayout.EndHorizontal();
		}

		private void ShadowsStart()
		{
			// Caches the shadow values edited through text boxes; shadow type, resolution and
			// projection use buttons and need no buffer.
			shadowDistance = QualitySettings.shadowDistance;
			shadowNearPlaneOffset = QualitySettings.shadowNearPlaneOffset;
			shadowCascades = QualitySettings.shadowCascades;
			shadowCascade2Split = QualitySettings.shadowCascade2Split;
			shadowCascade4Split = QualitySettings.shadowCascade4Split;
		}

		private void PrintShadows()
		{
			GUILayout.BeginHorizontal();
			if (GUILayout.Button(showShadows ? OpenSymbol : ClosedSymbol, GUILayout.Width(FoldoutSize))) showShadows = !showShadows;
			GUILayout.Label("Shadows");
			GUILayout.EndHorizontal();
			if (!showShadows) return;

			// Sub-rows are drawn in this order: button rows for type, resolution and projection,
			// then text-box rows.
			PrintShadowType();
			PrintShadowResolution();
			PrintShadowProjection();
			PrintShadowDistance();
			PrintShadowNearPlaneOffset();
			PrintShadowCascade();
			PrintShadowCascade2Split();
			PrintShadowCascade4Split();
		}

		private void PrintShadowType()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("Shadow Type: " + QualitySettings.shadows);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			// Type, resolution and projection rows apply on click with no Set step.
			if (GUILayout.Button("Disable")) QualitySettings.shadows = ShadowQuality.Disable;
			if (GUILayout.Button("Hard")) QualitySettings.shadows = ShadowQuality.HardOnly;
			if (GUILayout.Button("All")) QualitySettings.shadows = ShadowQuality.All;
			GUILayout.EndHorizontal();
		}

		private void PrintShadowDistance()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label($"Shadow Distance: {QualitySettings.shadowDistance}");
			shadowDistance = ParseField(GUILayout.TextArea(shadowDistance.ToString()), shadowDistance);
			if (GUILayout.Button("Set", GUILayout.Width(SetSize))) QualitySettings.shadowDistance = shadowDistance;
			GUILayout.EndHorizontal();
		}

		private void PrintShadowNearPlaneOffset()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label($"Shadow Near Offset: {QualitySettings.shadowNearPlaneOffset}");
			shadowNearPlaneOffset = ParseField(GUILayout.TextArea(shadowNearPlaneOffset.ToString()), shadowNearPlaneOffset);
			if (GUILayout.Button("Set", GUILayout.Width(SetSize))) QualitySettings.shadowNearPlaneOffset = shadowNearPlaneOffset;
			GUILayout.EndHorizontal();
		}

		private void PrintShadowResolution()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("Shadow Resolution: " + QualitySettings.shadowResolution);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Low")) QualitySettings.shadowResolution = ShadowResolution.Low;
			if (GUILayout.Button("Mid")) QualitySettings.shadowResolution = ShadowResolution.Medium;
			if (GUILayout.Button("High")) QualitySettings.shadowResolution = ShadowResolution.High;
			if (GUILayout.Button("Very High")) QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
			GUILayout.EndHorizontal();
		}

		private void PrintShadowProjection()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("Shadow Projection: " + QualitySettings.shadowProjection);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Close")) QualitySettings.shadowProjection = ShadowProjection.CloseFit;
			if (GUILayout.Button("Stable")) QualitySettings.shadowProjection = ShadowProjection.StableFit;
			GUILayout.EndHorizontal();
		}

		private void PrintShadowCascade()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label($"Shadow Cascade: {QualitySettings.shadowCascades}");
			// Parsed with ParseInt, so text such as "4" becomes 4, while "" or "2.5" keeps the
			// previous count.
			shadowCascades = ParseInt(GUILayout.TextArea(shadowCascades.ToString()), shadowCascades);
			if (GUILayout.Button("Set", GUILayout.Width(SetSize))) QualitySettings.shadowCascades = shadowCascades;
			GUILayout.EndHorizontal();
		}

		private void PrintShadowCascade2Split()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label($"Shadow Cascade 2 Split: {QualitySettings.shadowCascade2Split}");
			shadowCascade2Split = ParseField(GUILayout.TextArea(shadowCascade2Split.ToString()), shadowCascade2Split);
			if (GUILayout.Button("Set", GUILayout.Width(SetSize))) QualitySettings.shadowCascade2Split = shadowCascade2Split;
			GUILayout.EndHorizontal();
		}

		private void PrintShadowCascade4Split()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label($"Shadow Cascade 4 Split: {QualitySettings.shadowCascade4Split}");
			// Each split component has its own text box, and all three are written together by the
			// single Set button.
			shadowCascade4Split.x = ParseField(GUILayout.TextArea(shadowCascade4Split.x.ToString()), shadowCascade4Split.x);
			shadowCascade4Split.y = ParseField(GUILayout.TextArea(shadowCascade4Split.y.ToString()), shadowCascade4Split.y);
			shadowCascade4Split.z = ParseField(GUILayout.TextArea(shadowCascade4Split.z.ToString()), shadowCascade4Split.z);
			if (GUILayout.Button("Set", GUILayout.Width(SetSize))) QualitySettings.shadowCascade4Split = shadowCascade4Split;
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Seeds the vSync buffer from the live value.
		/// </summary>
		private void VSyncStart() { vSyncCount = QualitySettings.vSyncCount; }
		private void PrintVSync()
		{
			GUILayout.BeginHorizontal();
			if (GUILayout.Button(showVSync ? OpenSymbol : ClosedSymbol, GUILayout.Width(FoldoutSize))) showVSync = !showVSync;
			GUILayout.Label("VSync");
			GUILayout.EndHorizontal();
			if (!showVSync) return;

			GUILayout.BeginHorizontal();
			GUILayout.Label($"VSync Count: {QualitySettings.vSyncCount}");
			// Same buffer-then-Set pattern as the other numeric rows; "1" typed and Set applies a
			// vSyncCount of 1.
			vSyncCount = ParseInt(GUILayout.TextArea(vSyncCount.ToString()), vSyncCount);
			if (GUILayout.Button("Set", GUILayout.Width(SetSize))) QualitySettings.vSyncCount = vSyncCount;
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Seeds the pixel light buffer from the live value.
		/// </summary>
		private void LightsStart() { pixelLightCount = QualitySettings.pixelLightCount; }
		private void PrintLighs()
		{
			GUILayout.BeginHorizontal();
			if (GUILayout.Button(showLighs ? OpenSymbol : ClosedSymbol, GUILayout.Width(FoldoutSize))) showLighs = !showLighs;
			GUILayout.Label("Lighs");
			GUILayout.EndHorizontal();
			if (!showLighs) return;

			PrintPixelLightCount();

			GUILayout.BeginHorizontal();
			// The toggle's result is assigned on every draw; when it is not clicked, it returns
			// the value it was given, so the setting only changes on a click.
			QualitySettings.realtimeReflectionProbes = GUILayout.Toggle(QualitySettings.realtimeReflectionProbes, "RealTime Reflection Probes");
			GUILayout.EndHorizontal();
		}

		private void PrintPixelLightCount()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label($"Pixel Light Count: {QualitySettings.pixelLightCount}");
			// Text that does not parse as an int leaves the previous count in the buffer.
			pixelLightCount = ParseInt(GUILayout.TextArea(pixelLightCount.ToString()), pixelLightCount);
			if (GUILayout.Button("Set", GUILayout.Width(SetSize))) QualitySettings.pixelLightCount = pixelLightCount;
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Seeds the queued-frame buffer from the live value.
		/// </summary>
		private void MiscelaneaStart() { maxQueuedFrames = QualitySettings.maxQueuedFrames; }
		private void PrintMiscelanea()
		{
			GUILayout.BeginHorizontal();
			if (GUILayout.Button(showMiscelanea ? OpenSymbol : ClosedSymbol, GUILayout.Width(FoldoutSize))) showMiscelanea = !showMiscelanea;
			GUILayout.Label("Miscelanea");
			GUILayout.EndHorizontal();
			if (!showMiscelanea) return;

			GUILayout.BeginHorizontal();
			GUILayout.Label($"Max Queued Frames: {QualitySettings.maxQueuedFrames}");
			// Only the Set button below passes this buffer to QualitySettings.
			maxQueuedFrames = ParseInt(GUILayout.TextArea(maxQueuedFrames.ToString()), maxQueuedFrames);
			if (GUILayout.Button("Set", GUILayout.Width(SetSize))) QualitySettings.maxQueuedFrames = maxQueuedFrames;
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Only the file name is passed on; none of this window's edit buffers are handed to the
		/// file manager, so text-box edits that were never Set are not part of the call.
		/// </summary>
		public override void DoSave(string fileName) { QualitySettingsFileManager.Write(fileName); }

		/// <summary>
		/// int.TryParse decides the result, so "12" gives 12, while "", "3.5" or a number beyond
		/// int range such as "99999999999" returns the fallback unchanged.
		/// </summary>
		private static int ParseInt(string text, int fallback)
		{
			int value;
			return int.TryParse(text, out value) ? value : fallback;
		}
	}
}
