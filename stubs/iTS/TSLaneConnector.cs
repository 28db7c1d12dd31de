// Stand-in for the iTS traffic system's TSLaneConnector: the way points that join one lane to the next, their turn and rules (traffic package stand-in).
using System;
using UnityEngine;

[Serializable]
public class TSLaneConnector
{
	public TSPoints[] points = new TSPoints[0];
	public int nextLane = -1;
	public float totalDistance;
	public Direction direction;
	public int priority;
	public bool connectorReservedByTrafficLight;
	public bool userForcedStop;
	public bool forcedStop;

	public enum Direction
	{
		Straight,
		Left,
		Right
	}
}
