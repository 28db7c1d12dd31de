// Stand-in for UNET's NetworkConnection (engine networking; plain stand-in).
namespace UnityEngine.Networking
{
    public class NetworkConnection
    {
        public int connectionId;
        public string address;
    }
}
