// Stand-in for UNET's UnityEngine.Networking.Channels (engine networking stand-in, not the engine's code).
namespace UnityEngine.Networking
{
    public class Channels
    {
        public const int DefaultReliable = 0;
        public const int DefaultUnreliable = 1;
    }
}
