using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public partial class LogicCameraSetting : ScriptableObject {

	[System.Serializable]
	public struct CameraLayerNumberCameras 
	{
		public LogicCameraLayer layer;
		public int numberOfCameras;
		public List<ScreenConfiguration.ScreenPosition> positionsToOverride;
		public string tag;
	}

	[System.Serializable]
	public struct AntialiasingConfiguration
	{
		public PostProcessLayer.Antialiasing antiAliasingMode;
		public FastApproximateAntialiasing FastApproximateAntialiasing;
		public SubpixelMorphologicalAntialiasing SubpixelMorphologicalAntialiasing;
		public TemporalAntialiasing TemporalAntialiasing;

	}

	// The Id defines the behaviour of the logical camera (per application)
	public string Id;

	// Defines the type of camera: fpv, po, etc
	public LOGIC_CAMERAS CameraType;

	[Range(20, 300)]
	public int FieldOfView = 180;

	// When true, there is a single camera rendering to all screens
	// When true, a single camera (per layer) is rendering to all the screens
	public bool IsGlobalViewport = false;

	public bool IncludeAudioSource = false;

	public ScreenConfiguration.ScreenPosition AudioSourcePosition = ScreenConfiguration.ScreenPosition.Main;

	public List<CameraLayerNumberCameras> CameraLayersWithNumber = new List<CameraLayerNumberCameras>();

	/// <summary>
	/// Counts screen configurations, not the per-layer numberOfCameras values.
	/// </summary>
	public int NumberOfCameras { get { return ScreenConfigurations.Count; }}
	/// <summary>
	/// Index of the first LAYER_ENVIRONMENT layer, or -1 when none exists; effects are attached to
	/// that layer.
	/// </summary>
	public int EffectsLayerIndex { 
		get { 
			if (CameraLayersWithNumber.Count == 0) 
				return -1;

			for (int i = 0; i < CameraLayersWithNumber.Count; i++) 
			{
				if (CameraLayersWithNumber [i].layer.LayerType == LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT)
					return i;
			}

			return -1;
		}}
	/// <summary>
	/// Camera count of the first environment layer, or -1 when there is none, matching
	/// EffectsLayerIndex.
	/// </summary>
	public int EffectsLayerNumberOfCameras { 
		get {
			for (int i = 0; i < CameraLayersWithNumber.Count; i++) 
			{
				if (CameraLayersWithNumber [i].layer.LayerType == LOGIC_CAMERA_LAYER_TYPE.LAYER_ENVIRONMENT)
					return CameraLayersWithNumber[i].numberOfCameras;
			}

			return -1;
		}
	}

	[Header("PostPro Configuration")]
	public AntialiasingConfiguration AntialiasingConfig;

	public override string ToString ()
	{
		return string.Format ("[LogicCameraSetting: Id={0}, FieldOfView={1}]", Id, FieldOfView);
	}
}
