using UnityEngine;

/// <summary>
/// The lights piece of a vehicle.
/// </summary>
public class VehicleLightsDescriptor : MonoBehaviour
{
}
