// Stand-in for UNET's ClientScene (engine networking): the registered prefabs and the spawned objects.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public static class ClientScene
    {
        public static readonly Dictionary<NetworkHash128, GameObject> prefabs = new Dictionary<NetworkHash128, GameObject>();

        public static void RegisterPrefab(GameObject prefab)
        {
            prefabs[prefab.GetComponent<NetworkIdentity>().assetId] = prefab;
        }

        public static GameObject FindLocalObject(NetworkInstanceId netId)
        {
            return NetworkServer.spawned.TryGetValue(netId.Value, out var obj) ? obj : null;
        }
    }
}
