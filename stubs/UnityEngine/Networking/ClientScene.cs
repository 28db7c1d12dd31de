// Stand-in for UNET's UnityEngine.Networking.ClientScene: the client's view of the spawned objects. Local objects are found by network id; a scene object that the server spawns takes the server's network id (now, or when this station creates it), and the state the server sends for it goes to its network behaviours. The ready connection is that of a ready client (on the host, its local client) (engine networking stand-in, not the engine's code).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
    public class ClientScene
    {
        /// <summary>The server's network id of each of its scene objects, by scene id.</summary>
        private static readonly Dictionary<uint, NetworkInstanceId> sceneObjects = new Dictionary<uint, NetworkInstanceId>();
        private static readonly HashSet<uint> following = new HashSet<uint>();

        internal static NetworkClient localClient;

        /// <summary>The connection of a ready client.</summary>
        public static NetworkConnection readyConnection => NetworkClient.allClients.Select(c => c.connection).FirstOrDefault(c => c != null && c.isReady);
        public static readonly Dictionary<NetworkHash128, GameObject> prefabs = new Dictionary<NetworkHash128, GameObject>();
        public static GameObject FindLocalObject(NetworkInstanceId netId) { var id = NetworkIdentity.Find(netId); return id == null ? null : id.gameObject; }

        /// <summary>The host's own client, joined to its server without a transport.</summary>
        public static NetworkClient ConnectLocalServer() => localClient = NetworkClient.Local();

        internal static void Reset()
        {
            sceneObjects.Clear();
            following.Clear();
            localClient = null;
        }

        internal static void SpawnSceneObject(NetworkInstanceId netId, uint sceneId)
        {
            sceneObjects[sceneId] = netId;
            if (NetworkIdentity.Find(netId) != null) return;
            foreach (var identity in Object.FindObjectsOfType<NetworkIdentity>(true))
                if (identity.sceneId == sceneId && identity.netId.IsEmpty()) { identity.Adopt(netId); return; }
        }

        /// <summary>A scene object created on this client takes the server's network id for it, if the server has spawned it.</summary>
        internal static void SpawnSceneObject(NetworkIdentity identity)
        {
            if (sceneObjects.TryGetValue(identity.sceneId, out var netId) && NetworkIdentity.Find(netId) == null) identity.Adopt(netId);
        }

        /// <summary>The changed state of a network behaviour of a spawned object; the host's client leaves its server's objects alone.</summary>
        internal static void UpdateVars(NetworkReader reader)
        {
            var identity = NetworkIdentity.Find(reader.ReadNetworkId());
            if (identity == null || identity.isServer) return;
            var behaviours = identity.GetComponents<NetworkBehaviour>();
            int index = (int)reader.ReadPackedUInt32();
            if (index >= behaviours.Length) return;
            if (following.Add(identity.netId.Value))
                Debug.Log("NetworkClient: " + identity.name + " [" + identity.netId + "] follows the server's " + behaviours[index].GetType().Name);
            behaviours[index].OnDeserialize(reader, false);
        }
    }
}
