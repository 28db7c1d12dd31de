// Stand-in for UNET's NetworkMessageDelegate (engine networking): a message handler.
namespace UnityEngine.Networking
{
    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);
}
