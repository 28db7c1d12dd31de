// Stand-in for UNET's NetworkServer (engine networking): spawning gives the object a net id that
// ClientScene finds; no server runs.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        private static uint lastId;
        internal static readonly Dictionary<uint, GameObject> spawned = new Dictionary<uint, GameObject>();

        public static bool active { get; set; }

        public static void Spawn(GameObject obj)
        {
            var identity = obj.GetComponent<NetworkIdentity>();
            if (identity == null) return;
            identity.netId = new NetworkInstanceId(++lastId);
            spawned[identity.netId.Value] = obj;
        }

        public static void Destroy(GameObject obj)
        {
            var identity = obj.GetComponent<NetworkIdentity>();
            if (identity != null) spawned.Remove(identity.netId.Value);
            Object.Destroy(obj);
        }
    }
}
