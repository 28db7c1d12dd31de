/*
 * Defines the serializable data for one lane, and a reference to a point on another lane's
 * connector. A lane carries its points, its connectors, speed and occupancy figures, and the
 * indexes of its left and right linked lanes. The enum fields are skipped by XmlSerializer. They
 * are saved as plain integers through the two mask properties, so any bit pattern survives a save
 * and load.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using TS.Generics;

[Serializable]
public class TSLaneInfo {
	[XmlElement("key")]
	public string key = string.Empty;
	[XmlElement("LaneWidth")]
	public float laneWidth = 2.5f;
	[XmlIgnore]
	public VehicleType vehicleType = (VehicleType)(-1);
	[XmlElement("MaxSpeedAllowed")]
	public float maxSpeed = 50;
	[SerializeField]
	[XmlArray("AllPoints")]
	[XmlArrayItem("point")]
	public TSPoints[] points;
	[SerializeField]
	[XmlArray("Connectors")]
	[XmlArrayItem("connector")]
	public TSLaneConnector[] connectors;
	[XmlElement("RightLinkIndex")]
	public int laneLinkRight = -1;
	[XmlElement("LeftLinkIndex")]
	public int laneLinkLeft = -1;
	[XmlElement("TrafficDensity")]
	public float trafficDensity = 1;
	[XmlElement("Ocupation")]
	public float totalOcupation = 0;
	[XmlElement("TotalDistance")]
	public float totalDistance = 0;
	[XmlIgnore]
	public LaneTypeInfo laneAuxInfo = LaneTypeInfo.Bridge;
	[XmlIgnore]
	public TSTrafficLight trafficLight;
	[XmlElement("MaxOcupation")]
	public float maxTotalOcupation = 75;
	[XmlElement("OppositeDirectionInfraction")]
	public bool oppositeDirectionInfraction = true;
	public int localizedMaxSpeed;
	[XmlIgnore]
	public System.Collections.Generic.List<Vector3> middlePoints = new System.Collections.Generic.List<Vector3>();
	/// <summary>
	/// Reads the first point, so it throws if points is null or empty.
	/// </summary>
	public Vector3 StartingPoint => points[0].point;

	[XmlElement("VehicleTypeMask")]
	public int vehicleTypeMask {
		get {
			return (int)vehicleType;
		}
		set {
			vehicleType = (VehicleType)value;
		}
	}

	[XmlElement("LaneAuxInfoMask")]
	public int laneAuxInfoMask {
		get {
			return (int)laneAuxInfo;
		}
		set {
			laneAuxInfo = (LaneTypeInfo)value;
		}
	}


	/// <summary>
	/// Taxi through Railway are numbered 0 to 20 in order, so unlike the last three members they
	/// are not single bits. Taxi, being 0, is set in no mask.
	/// </summary>
	public enum VehicleType {
		Taxi,
		Bus,
		Light,
		Medium,
		Heavy,
		Train,
		Heavy_Machinery,
		Pedestrians,
		BRT_Bus,
		user_Taxi,
		user_Bus,
		user_Light,
		user_Medium,
		user_Heavy,
		user_Train,
		user_Heavy_Machinery,
		user_Pedestrians,
		user_BRT_Bus,
		Cyclist,
		user_Cyclist,
		Railway,
		// The lane kinds that the traffic services test as flags of a lane's mask; set apart from
		// the numbered types above, so saved lanes keep their meaning.
		StandardCar = 1 << 21,
		buses = 1 << 22,
		motorbike = 1 << 23
	};

	public enum LaneTypeInfo {
		Bridge,
		AdjacentLanesToTheLeft,
		Ceiling
	};
}

[Serializable]
public class TSConnectorOtherPoints {
	[XmlElement("lane")]
	public int lane = -1;
	[XmlElement("connector")]
	public int connector = -1;
	[XmlElement("pointIndex")]
	public int pointIndex = -1;
}
