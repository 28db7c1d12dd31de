using UnityEngine.Networking;

/// <summary>
/// Replicates a vehicle's wiper animation.
/// </summary>
public class VehicleWiperSync : NetworkBehaviour
{
    public struct WiperStatus
    {
        public float speed;
        public float normalizedTime;
        public int stateNameHash;
    }
}
