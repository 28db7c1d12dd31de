// Stand-in for the iTS traffic system's TSPoints: one way point of a lane or connector (traffic package stand-in).
using System;
using UnityEngine;

[Serializable]
public class TSPoints
{
	public Vector3 point;
	public float distanceToNextPoint;
	public int reservationID;
	public TSTrafficAI carwhoReserved;
	public TSConnectorOtherPoints[] otherConnectorsPoints = new TSConnectorOtherPoints[0];
}
