// Stand-in for UNET's NetworkIdentity (engine networking): the network identity of an object.
namespace UnityEngine.Networking
{
    public class NetworkIdentity : MonoBehaviour
    {
        public NetworkHash128 assetId;
        public bool localPlayerAuthority;
        public NetworkInstanceId netId { get; internal set; }
        public NetworkConnection clientAuthorityOwner { get; private set; }

        public bool AssignClientAuthority(NetworkConnection conn)
        {
            clientAuthorityOwner = conn;
            return true;
        }
    }
}
