// Stand-in for UNET's UnityEngine.Networking.NetworkTransform: the built-in transform sync component; it sends nothing (engine networking stand-in, not the engine's code).
namespace UnityEngine.Networking
{
    public class NetworkTransform : NetworkBehaviour
    {
    }
}
