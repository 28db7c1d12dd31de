// Stand-in for UNET's UnityEngine.Networking.NetworkIdentity: an object's network id; no network session runs, so it is neither server nor client (engine networking stand-in, not the engine's code).
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    [DisallowMultipleComponent]
    public sealed class NetworkIdentity : MonoBehaviour
    {
        private static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();
        private static uint nextId;

        [SerializeField] private bool m_ServerOnly;
        [SerializeField] private bool m_LocalPlayerAuthority;
        [SerializeField] private NetworkHash128 m_AssetId;

        public NetworkInstanceId netId { get; private set; }
        public NetworkHash128 assetId { get => m_AssetId; set => m_AssetId = value; }
        public bool serverOnly { get => m_ServerOnly; set => m_ServerOnly = value; }
        public bool localPlayerAuthority { get => m_LocalPlayerAuthority; set => m_LocalPlayerAuthority = value; }
        public bool isServer => NetworkServer.active && !netId.IsEmpty();
        public bool isClient => NetworkClient.active;
        public bool hasAuthority { get; private set; }
        public bool isLocalPlayer => false;
        public NetworkConnection connectionToServer => null;
        public NetworkConnection connectionToClient { get; private set; }
        public NetworkConnection clientAuthorityOwner { get; private set; }

        internal static NetworkIdentity Find(NetworkInstanceId id) =>
            spawned.TryGetValue(id.Value, out var identity) && identity != null ? identity : null;

        /// <summary>Gives the object a network id, as spawning does.</summary>
        internal void AssignId()
        {
            if (!netId.IsEmpty()) return;
            netId = new NetworkInstanceId(++nextId);
            spawned[netId.Value] = this;
            hasAuthority = !m_LocalPlayerAuthority;
        }

        internal void ClearId()
        {
            spawned.Remove(netId.Value);
            netId = default;
            hasAuthority = false;
        }

        public bool AssignClientAuthority(NetworkConnection conn)
        {
            if (!isServer || !m_LocalPlayerAuthority || clientAuthorityOwner != null) return false;
            clientAuthorityOwner = conn;
            return true;
        }

        public bool RemoveClientAuthority(NetworkConnection conn)
        {
            if (!isServer || clientAuthorityOwner != conn) return false;
            clientAuthorityOwner = null;
            return true;
        }

        private void OnDestroy() => ClearId();
    }
}
