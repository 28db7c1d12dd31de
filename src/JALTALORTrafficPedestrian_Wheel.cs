using UnityEngine;

/// <summary>
/// The feet of a crossing pedestrian: the part that touches the road, set up with the rest of the entity.
/// </summary>
public class JALTALORTrafficPedestrian_Wheel : MonoBehaviour
{
	public void Initialize()
	{
		enabled = true;
	}
}
