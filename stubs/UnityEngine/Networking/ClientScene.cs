// Stand-in for UNET's UnityEngine.Networking.ClientScene: no connection is ready; local objects are found by network id (engine networking stand-in, not the engine's code).
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class ClientScene
    {
        public static NetworkConnection readyConnection => null;
        public static bool ready => false;
        public static readonly Dictionary<NetworkHash128, GameObject> prefabs = new Dictionary<NetworkHash128, GameObject>();
        public static void RegisterPrefab(GameObject prefab) => prefabs[prefab.GetComponent<NetworkIdentity>().assetId] = prefab;
        public static GameObject FindLocalObject(NetworkInstanceId netId) { var id = NetworkIdentity.Find(netId); return id == null ? null : id.gameObject; }
    }
}
