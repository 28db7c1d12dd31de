// Stand-in for the iTS traffic system's TSTrafficAI: the driver of a traffic car (traffic package stand-in, written from the project's calls). Each fixed step it drives
// the car along its lane's points at the lane's speed, into the next lane through the lane's connector, holds the points that its body covers and stops short of a point
// that another car holds, of a connector that its lane's red (or yellow, if it can stop) light reserves and of a lane's dead end; it tells the car's body of its speed, its pedals and its turns.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
	public TSLaneInfo.VehicleType myVehicleType;
	public float _maxCarSpeed = 50f;
	public float MaxCarSpeed => _maxCarSpeed;
	/// <summary>Current speed of the car, in the traffic system's units.</summary>
	public float CarSpeed { get; protected set; }
	public bool fullStop;
	public bool ForcedRespawn;
	public List<Transform> players = new List<Transform>();
	public Action OnFarRange;
	public TSNavigation NavigateToWaypoints;
	public int previousWaypointCurve;
	public int nextPathIndex;
	public float segDistance;
	public TSPoints currenPoint;
	public TSLaneConnector currentConnector;
	public int lane;
	public List<float> brakeSpeeds = new List<float>();
	public float carDepth;
	public float carWidth;
	public float carHeight;
	public Transform[] frontWheels = new Transform[0];

	public event Action<float, float, float, bool> OnUpdateAI;
	public event Action<float> UpdateCarSpeed;
	public event Action<bool> OnTurnLeft;
	public event Action<bool> OnTurnRight;

	/// <summary>Speeding up and braking, in m/s², and the gap kept to what the car stops for, in m.</summary>
	private const float Acceleration = 3f, Deceleration = 6f, Gap = 1.5f;
	/// <summary>The car's speed, in m/s.</summary>
	private float speed;
	private string stoppedFor;

	/// <summary>Turns the car's driving on or off: the object is shown while it drives.</summary>
	public virtual void Enable(bool enable)
	{
		gameObject.SetActive(enable);
		speed = 0f;
		stoppedFor = enable ? "its start" : null;
	}

	public virtual void ResetValuesForStoppedEmergencyVehiclesToRespawn()
	{
		fullStop = false;
		brakeSpeeds.Clear();
	}

	protected virtual void FixedUpdate()
	{
		var nav = NavigateToWaypoints;
		if (nav == null || nav.lanes == null || nav.waypoints == null || nav.waypoints.Length == 0) return;
		// A car that its spawner did not measure measures its own length.
		if (carDepth <= 0f)
			foreach (var box in GetComponentsInChildren<BoxCollider>()) carDepth = Mathf.Max(carDepth, box.size.z);
		float maxSpeed = nav.currentMaxSpeed / 3.6f;
		string reason = fullStop ? "full stop" : null;
		float free = fullStop ? 0f : FreeDistance(nav, maxSpeed, ref reason);
		float target = Mathf.Min(maxSpeed, Mathf.Sqrt(2f * Deceleration * Mathf.Max(0f, free)));
		bool braking = target < speed || target < 0.01f;
		speed = braking ? target : Mathf.Min(target, speed + Acceleration * Time.fixedDeltaTime);
		Drive(nav, speed * Time.fixedDeltaTime);
		Reserve(nav);
		if ((speed < 0.01f) != (stoppedFor != null))
		{
			stoppedFor = speed < 0.01f ? reason ?? "way ahead" : null;
			Debug.Log($"[Traffic AI] {Time.time:0.00} s {name} {(stoppedFor != null ? "stops for " + stoppedFor : "drives off")} at ({transform.position.x:0.0}, {transform.position.z:0.0}) on lane {nav.currentLane}{(nav.travelingOnConector ? "'s connector" : "")}");
		}
		UpdateCarSpeed?.Invoke(speed * 3.6f);
		OnUpdateAI?.Invoke(0f, braking ? 1f : 0f, braking ? 0f : 1f, false);
	}

	/// <summary>
	/// How far the car's front may go: up to a point that another car holds, the end of a lane whose
	/// connector its red or yellow light reserves (unless, braking twice as hard, it would stop more
	/// than half a metre past it) or a dead end, looked for along the car's points, its connector
	/// and the lane after it.
	/// </summary>
	private float FreeDistance(TSNavigation nav, float maxSpeed, ref string reason)
	{
		float look = maxSpeed * maxSpeed / (2f * Deceleration) + carDepth + Gap + 2f, front = carDepth / 2f + Gap;
		var points = nav.waypoints;
		int index = nav.currentWaypoint, laneIndex = nav.currentLane;
		bool onConnector = nav.travelingOnConector;
		var connector = currentConnector;
		Vector3 from = transform.position;
		float distance = 0f;
		for (int steps = 0; steps < 3; steps++)
		{
			for (; index < points.Length; index++)
			{
				distance += Vector3.Distance(from, points[index].point);
				from = points[index].point;
				if (distance > look) return look;
				int holder = points[index].reservationID;
				if (holder != 0 && holder != nav.GetInstanceID())
				{
					reason = "the car ahead";
					var ahead = points[index].carwhoReserved;
					return ahead != null ? Vector3.Distance(transform.position, ahead.transform.position) - (carDepth + ahead.carDepth) / 2f - Gap : distance - front;
				}
			}
			var laneInfo = nav.lanes[laneIndex];
			if (onConnector)
			{
				laneIndex = connector.nextLane;
				points = nav.lanes[laneIndex].points;
			}
			else
			{
				if (laneInfo.connectors == null || laneInfo.connectors.Length == 0)
				{
					reason = "the lane's end";
					return distance - carDepth / 2f;
				}
				connector = laneInfo.connectors[Mathf.Clamp(nav.selectedConnector, 0, laneInfo.connectors.Length - 1)];
				float stopLine = distance - carDepth / 2f;
				if (connector.connectorReservedByTrafficLight && laneInfo.trafficLight != null && laneInfo.trafficLight.lightState != TSTrafficLight.LightType.Green
				    && speed * speed / (4f * Deceleration) <= stopLine + 0.5f)
				{
					reason = "the " + laneInfo.trafficLight.lightState.ToString().ToLower() + " light";
					return stopLine;
				}
				points = connector.points;
			}
			onConnector = !onConnector;
			index = 0;
		}
		return look;
	}

	/// <summary>Moves the car that far along its points, taking its lane's connector at the lane's end and the next lane at the connector's.</summary>
	private void Drive(TSNavigation nav, float step)
	{
		var position = transform.position;
		while (step > 0f)
		{
			var to = nav.waypoints[nav.currentWaypoint].point - position;
			float length = to.magnitude;
			if (length > 0.001f) transform.rotation = Quaternion.LookRotation(to);
			if (length > step)
			{
				position += to / length * step;
				break;
			}
			position += to;
			step -= length;
			if (!NextPoint(nav)) break;
		}
		transform.position = position;
	}

	private bool NextPoint(TSNavigation nav)
	{
		if (nav.currentWaypoint < nav.waypoints.Length - 1)
		{
			nav.currentWaypoint++;
			return true;
		}
		var laneInfo = nav.lanes[nav.currentLane];
		if (!nav.travelingOnConector)
		{
			if (laneInfo.connectors == null || laneInfo.connectors.Length == 0) return false;
			nav.lastConnectorIndex = Mathf.Clamp(nav.selectedConnector, 0, laneInfo.connectors.Length - 1);
			currentConnector = nav.lastSelectedConnector = laneInfo.connectors[nav.lastConnectorIndex];
			nav.waypoints = currentConnector.points;
			if (currentConnector.direction == TSLaneConnector.Direction.Left) OnTurnLeft?.Invoke(true);
			if (currentConnector.direction == TSLaneConnector.Direction.Right) OnTurnRight?.Invoke(true);
		}
		else
		{
			if (currentConnector.direction == TSLaneConnector.Direction.Left) OnTurnLeft?.Invoke(false);
			if (currentConnector.direction == TSLaneConnector.Direction.Right) OnTurnRight?.Invoke(false);
			nav.lastLane = nav.currentLane;
			nav.currentLane = currentConnector.nextLane;
			nav.waypoints = nav.lanes[nav.currentLane].points;
			var connectors = nav.lanes[nav.currentLane].connectors;
			nav.selectedConnector = connectors != null && connectors.Length > 0 ? UnityEngine.Random.Range(0, connectors.Length) : 0;
			nav.currentMaxSpeed = Mathf.Min(nav.lanes[nav.currentLane].localizedMaxSpeed, MaxCarSpeed);
			currentConnector = null;
		}
		nav.travelingOnConector = !nav.travelingOnConector;
		nav.currentWaypoint = 0;
		return true;
	}

	/// <summary>Holds the points of its lane or connector that lie under the car's body, and frees those it held before.</summary>
	private void Reserve(TSNavigation nav)
	{
		nav.UnreserveAll(false, false);
		int id = nav.GetInstanceID();
		for (int i = Mathf.Max(0, nav.currentWaypoint - 1); i < nav.waypoints.Length; i++)
		{
			var point = nav.waypoints[i];
			if (Vector3.Distance(point.point, transform.position) > carDepth / 2f)
			{
				if (i >= nav.currentWaypoint) break;
				continue;
			}
			if (point.reservationID != 0 && point.reservationID != id) continue;
			point.reservationID = id;
			point.carwhoReserved = this;
			nav.reservedPoints.Enqueue(new TSNavigation.TSReservedPoints { lane = nav.currentLane, connector = nav.travelingOnConector ? nav.lastConnectorIndex : -1, point = i });
		}
	}
}
