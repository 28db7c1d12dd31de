/*
 * Holds the traffic network's shared settings and its array of lanes, which other code indexes by
 * lane and then by point. The remaining fields are plain public values: editor menu selections,
 * drawing width and resolution, curve speed multipliers, and the defaults for new lanes. The two
 * nested serializable classes each pair a vehicle kind or a lane kind with a display name, and are
 * kept in lists for presets.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml.Serialization;

/// <summary>
/// Unity adds a TSTrafficLightCheck to the GameObject when this component is added, so the two
/// share one object.
/// </summary>
[RequireComponent (typeof(TSTrafficLightCheck))]
public class TSMainManager : MonoBehaviour {
	// INTERFACE VARIABLES
	// Editor variables
	public int menuSelection = 0;
	public int laneMenuSelection = 0;
	public int connectionsMenuSelection = 0;
	public int settingsMenuSelection = 0;

	// ANIMATION VARIABLES
	// Visuals
	public float visualLinesWidth = 5;
	public float resolution = 4.0f;
	public float resolutionConnectors = 2.3f;
	public float laneCurveSpeedMultiplier = 0.7f;
	public float connectorsCurveSpeedMultiplier = 0.7f;
	/// <summary>
	/// Casting -1 to the enum sets every bit, so used as a mask it covers all vehicle types, even
	/// though it matches no named member.
	/// </summary>
	public TSLaneInfo.VehicleType defaultVehicleType = (TSLaneInfo.VehicleType)(-1);
	public TSLaneInfo.LaneTypeInfo defaultLaneInfo = TSLaneInfo.LaneTypeInfo.Bridge;
	public bool junctionsProcessed = false;

	// Gizmo/Visuals options
	[SerializeField]
	public List<VehicleTypePresets> vehicleTypePresets = new List<VehicleTypePresets>();
	public float scaleFactor = 1f;

	//Types of Lane....
	[SerializeField]
	public List<LaneTypeInfo> laneType = new List<LaneTypeInfo> ();

	// Main List
	[SerializeField]
	[XmlArray("Lanes")]
	[XmlArrayItem("Lane")]
	public TSLaneInfo[] lanes;

	[Serializable()]
	public class VehicleTypePresets {
		public TSLaneInfo.VehicleType vehicleType;
		public string name;
	}

		[Serializable()]
	public class LaneTypeInfo {
		public TSLaneInfo.LaneTypeInfo laneType;
		public string name;
	}
}
