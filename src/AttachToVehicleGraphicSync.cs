using UnityEngine.Networking;

/// <summary>
/// Keeps an object attached to a vehicle's graphic vehicle across the network.
/// </summary>
public class AttachToVehicleGraphicSync : NetworkBehaviour
{
}
