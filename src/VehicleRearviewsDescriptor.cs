using UnityEngine;

/// <summary>
/// Marks a vehicle model that has rear-view mirrors.
/// </summary>
public class VehicleRearviewsDescriptor : MonoBehaviour
{
}
