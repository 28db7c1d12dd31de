using UnityEngine;

/// <summary>
/// Keeps a snow plough's cleaner on its blade across the network.
/// </summary>
public class AttachToSnowPlowVehicleSync : MonoBehaviour
{
}
