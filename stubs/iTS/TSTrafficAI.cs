// Stand-in for the iTS traffic system's TSTrafficAI: the driving state of a traffic car that the spawner and the project read and set (traffic package stand-in).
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

	/// <summary>Turns the car's driving on or off: the object is shown while it drives.</summary>
	public virtual void Enable(bool enable)
	{
		gameObject.SetActive(enable);
	}

	public virtual void ResetValuesForStoppedEmergencyVehiclesToRespawn()
	{
		fullStop = false;
		brakeSpeeds.Clear();
	}
}
