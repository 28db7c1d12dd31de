using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lights piece of a vehicle: the vehicle it belongs to and its rotating lights.
/// </summary>
public class VehicleLightsDescriptor : MonoBehaviour
{
    public Transform Vehicle;
    public List<GameObject> RotatingLights = new List<GameObject>();
}
