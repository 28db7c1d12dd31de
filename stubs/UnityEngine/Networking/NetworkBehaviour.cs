// Stand-in for UNET's UnityEngine.Networking.NetworkBehaviour: the overridable network callbacks and state of its NetworkIdentity; the server sends a behaviour's state (OnSerialize) while a dirty bit is set (engine networking stand-in, not the engine's code).
namespace UnityEngine.Networking
{
    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        private uint dirtyBits;

        public NetworkIdentity netIdentity => GetComponent<NetworkIdentity>();
        public bool localPlayerAuthority => netIdentity != null && netIdentity.localPlayerAuthority;
        public bool isServer => netIdentity != null && netIdentity.isServer;
        public bool isClient => netIdentity != null && netIdentity.isClient;
        public bool hasAuthority => netIdentity != null && netIdentity.hasAuthority;
        public NetworkInstanceId netId => netIdentity != null ? netIdentity.netId : default;
        protected uint syncVarDirtyBits => dirtyBits;
        internal uint DirtyBits => dirtyBits;

        public void SetDirtyBit(uint dirtyBit) => dirtyBits |= dirtyBit;
        public void ClearAllDirtyBits() => dirtyBits = 0;

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
        public virtual void OnStartServer() { }
        public virtual void OnStartAuthority() { }
        public virtual int GetNetworkChannel() => Channels.DefaultReliable;
        public virtual float GetNetworkSendInterval() => 0.1f;
    }
}
