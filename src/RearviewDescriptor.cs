using UnityEngine;

/// <summary>
/// Marks a rear-view mirror of a vehicle.
/// </summary>
public class RearviewDescriptor : MonoBehaviour
{
}
