/// <summary>
/// The project's traffic car driver, on top of the traffic system's AI.
/// </summary>
public class JALTALORTrafficAI : TSTrafficAI
{
	/// <summary>Held in a traffic jam: it drives slowly, off the lane's centre by offset.</summary>
	public bool jammed;
	public float offset;

	/// <summary>The car came to the end of a lane that leads nowhere.</summary>
	public event System.Action<object> DeadEndLaneReached;

	/// <summary>Ties the driver to its navigator and starts it from rest.</summary>
	public void Initialize()
	{
		NavigateToWaypoints = GetComponent<TSNavigation>();
		CarSpeed = 0f;
		UpdateCarSpeed -= SetCarSpeed;
		UpdateCarSpeed += SetCarSpeed;
	}

	/// <summary>A police siren behind the jam: a jammed car pulls further to its side and stops
	/// to let it through.</summary>
	public void SetPoliceEmergency()
	{
		if (!jammed) return;
		offset *= 2f;
		fullStop = true;
	}

	private void Update()
	{
		var navigation = NavigateToWaypoints;
		if (DeadEndLaneReached == null || navigation == null || navigation.lanes == null ||
		    navigation.currentLane < 0 || navigation.currentLane >= navigation.lanes.Length) return;
		var lane = navigation.lanes[navigation.currentLane];
		if ((lane.connectors == null || lane.connectors.Length == 0) && navigation.currentWaypoint >= lane.points.Length - 1)
			DeadEndLaneReached(this);
	}

	private void SetCarSpeed(float speed)
	{
		CarSpeed = speed;
	}
}
