// Stand-in for UNET's UnityEngine.Networking.NetworkServer: no server is listening; spawning gives objects their network ids and destroying removes them (engine networking stand-in, not the engine's code).
using System.Collections.ObjectModel;

namespace UnityEngine.Networking
{
    public sealed class NetworkServer
    {
        public static bool active { get; set; }
        public static bool localClientActive => false;
        public static ReadOnlyCollection<NetworkConnection> connections { get; } = new ReadOnlyCollection<NetworkConnection>(new NetworkConnection[0]);

        public static void Spawn(GameObject obj)
        {
            var identity = obj == null ? null : obj.GetComponent<NetworkIdentity>();
            if (identity == null) { Debug.LogError("SpawnObject " + obj + " has no NetworkIdentity. Please add a NetworkIdentity to " + obj); return; }
            if (!active) { Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server."); return; }
            identity.AssignId();
        }

        public static void Destroy(GameObject obj)
        {
            if (obj == null) return;
            obj.GetComponent<NetworkIdentity>()?.ClearId();
            Object.Destroy(obj);
        }

        public static void UnSpawn(GameObject obj) => obj?.GetComponent<NetworkIdentity>()?.ClearId();
        public static bool SendToAll(short msgType, MessageBase msg) => false;
        public static bool SendToClient(int connectionId, short msgType, MessageBase msg) => false;
        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler) { }
        public static void UnregisterHandler(short msgType) { }
    }
}
