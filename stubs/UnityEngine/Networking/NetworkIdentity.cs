// Stand-in for UNET's UnityEngine.Networking.NetworkIdentity: an object's network id. A scene object (one with a scene id) is spawned by an active server as it comes into the scene; on a client it takes the id the server gave its copy (engine networking stand-in, not the engine's code).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
    [DisallowMultipleComponent]
    public sealed class NetworkIdentity : MonoBehaviour
    {
        private static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();
        private static uint nextId;

        [SerializeField] private bool m_LocalPlayerAuthority;
        [SerializeField] private NetworkHash128 m_AssetId;
        [SerializeField] private uint m_SceneId;

        public NetworkInstanceId netId { get; private set; }
        public NetworkHash128 assetId { get => m_AssetId; set => m_AssetId = value; }
        /// <summary>Names the object alike on every station; 0 for an object that is not a scene object.</summary>
        internal uint sceneId => m_SceneId;
        public bool localPlayerAuthority { get => m_LocalPlayerAuthority; set => m_LocalPlayerAuthority = value; }
        public bool isServer => NetworkServer.active && !netId.IsEmpty();
        public bool isClient => NetworkClient.active;
        public bool hasAuthority { get; private set; }
        public NetworkConnection clientAuthorityOwner { get; private set; }

        internal static NetworkIdentity Find(NetworkInstanceId id) =>
            spawned.TryGetValue(id.Value, out var identity) && identity != null ? identity : null;

        internal static NetworkIdentity[] Spawned() => spawned.Values.Where(identity => identity != null).ToArray();

        public void ForceSceneId(int newSceneId) => m_SceneId = (uint)newSceneId;

        private void Awake()
        {
            if (m_SceneId == 0) return;
            if (NetworkServer.active) NetworkServer.Spawn(gameObject);
            else ClientScene.SpawnSceneObject(this);
        }

        /// <summary>A client's copy takes the id that the server gave its object; the server keeps the authority.</summary>
        internal void Adopt(NetworkInstanceId id)
        {
            netId = id;
            spawned[id.Value] = this;
            hasAuthority = false;
        }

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

        private void OnDestroy() => ClearId();
    }
}
