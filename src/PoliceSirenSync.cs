using UnityEngine.Networking;

/// <summary>
/// Replicates a police car's siren lights.
/// </summary>
public class PoliceSirenSync : NetworkBehaviour
{
    public struct SyncSiren
    {
        public NetworkInstanceId instanceId;
        public bool lightOn;
        public bool side;
    }
}
