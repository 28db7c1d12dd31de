using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    /// <summary>
    /// The connection of this simulator to the instructor station; none while it runs alone.
    /// </summary>
    public class NetworkService : INetworkService
    {
        public NetworkConnection Connection { get; set; }

        public bool IsConnected()
        {
            return Connection != null;
        }

        public bool IsHost()
        {
            return NetworkServer.active;
        }

        public GameObject GetRegisteredGameObject(NetworkHash128 assetId)
        {
            return ClientScene.prefabs.TryGetValue(assetId, out var prefab) ? prefab : null;
        }
    }
}
