/// <summary>
/// The project's traffic car driver, on top of the traffic system's AI.
/// </summary>
public class JALTALORTrafficAI : TSTrafficAI
{
	/// <summary>Current speed of the car, in the traffic system's units.</summary>
	public float CarSpeed { get; private set; }

	/// <summary>Ties the driver to its navigator and starts it from rest.</summary>
	public void Initialize()
	{
		NavigateToWaypoints = GetComponent<TSNavigation>();
		CarSpeed = 0f;
		UpdateCarSpeed -= SetCarSpeed;
		UpdateCarSpeed += SetCarSpeed;
	}

	private void SetCarSpeed(float speed)
	{
		CarSpeed = speed;
	}
}
