using UnityEngine.Networking;

/// <summary>
/// Replicates a set of wipers' animation.
/// </summary>
public class WipersSync : NetworkBehaviour
{
    public struct WiperStatus
    {
        public float speed;
        public float normalizedTime;
        public int stateNameHash;
    }
}
