using System;

/// <summary>
/// The project's traffic car navigator, on top of the traffic system's navigation.
/// </summary>
public class JALTALORTrafficNavigator : TSNavigation
{
	/// <summary>Raised with true when the car drives in under a ceiling and false when it leaves.</summary>
	public event Action<bool> UnderCeiling;

	private bool underCeiling;

	public void Initialize()
	{
		underCeiling = false;
		reservedPoints.Clear();
	}

	/// <summary>Tells whether the car's current lane is covered.</summary>
	protected virtual void Update()
	{
		if (lanes == null || currentLane < 0 || currentLane >= lanes.Length) return;
		var covered = lanes[currentLane].laneAuxInfo == TSLaneInfo.LaneTypeInfo.Ceiling;
		if (covered == underCeiling) return;
		underCeiling = covered;
		UnderCeiling?.Invoke(covered);
	}
}
