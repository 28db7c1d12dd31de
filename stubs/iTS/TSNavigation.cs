// Stand-in for the iTS traffic system's TSNavigation: the lane, way point and reservation state of a traffic car (traffic package stand-in).
using System.Collections.Generic;
using UnityEngine;

public class TSNavigation : MonoBehaviour
{
	public class TSReservedPoints
	{
		public int lane;
		public int connector;
		public int point;
	}

	public TSLaneInfo[] lanes;
	public TSPoints[] waypoints;
	public TSPoints[] lastWaypoints;
	public int currentWaypoint;
	public int currentLane;
	public int currentWaypointOnCar;
	public int previousWaypointSteer;
	public bool wasTravelingOnConnector;
	public bool travelingOnConector;
	public int lastLane;
	public int lastLaneIndex;
	public int lastConnectorIndex = -1;
	public Vector3 RelativeWaypointPosition;
	public Vector3 RelativeWaypointPositionOnCar;
	public float relativeWPosMagnitude;
	public int selectedConnector;
	public TSLaneConnector lastSelectedConnector;
	public bool starting;
	public float currentMaxSpeed;
	public float CarOcupationLenght;
	public Queue<TSReservedPoints> reservedPoints = new Queue<TSReservedPoints>();
	private readonly List<int> ocupiedLanes = new List<int>();
	private readonly List<TSPoints> path = new List<TSPoints>();

	/// <summary>Queues the rest of the current lane as the path ahead.</summary>
	/// <summary>Turns the navigation's per-frame work on or off.</summary>
	public void EnableCalculations(bool enable)
	{
		enabled = enable;
	}

	public void AddNextTrackToPath()
	{
		path.Clear();
		for (int i = currentWaypoint; waypoints != null && i < waypoints.Length; i++) path.Add(waypoints[i]);
	}

	public void AddOcupiedLane(int lane)
	{
		ocupiedLanes.Add(lane);
	}

	/// <summary>The speed limit of the current lane, no higher than the car's own.</summary>
	public void GetLaneMaxSpeed()
	{
		if (lanes != null && currentLane >= 0 && currentLane < lanes.Length)
			currentMaxSpeed = Mathf.Min(currentMaxSpeed, lanes[currentLane].maxSpeed);
	}

	/// <summary>The length of road the car takes: its depth plus a metre of gap.</summary>
	public void SetCarOccupationLength()
	{
		var ai = GetComponent<TSTrafficAI>();
		CarOcupationLenght = (ai != null ? ai.carDepth : 0f) + 1f;
	}

	/// <summary>Frees every point the car reserved and, optionally, its lane occupation.</summary>
	public void UnreserveAll(bool freeOcupation, bool keepCurrent)
	{
		var id = GetInstanceID();
		while (reservedPoints.Count > 0)
		{
			var reserved = reservedPoints.Dequeue();
			var points = reserved.connector == -1 ? lanes[reserved.lane].points : lanes[reserved.lane].connectors[reserved.connector].points;
			if (points[reserved.point].reservationID == id)
			{
				points[reserved.point].reservationID = 0;
				points[reserved.point].carwhoReserved = null;
			}
		}
		if (freeOcupation)
		{
			foreach (var lane in ocupiedLanes)
				if (lanes[lane].totalDistance > 0)
					lanes[lane].totalOcupation = Mathf.Max(0, lanes[lane].totalOcupation - Mathf.Round(CarOcupationLenght / lanes[lane].totalDistance * 100));
			ocupiedLanes.Clear();
		}
	}
}
