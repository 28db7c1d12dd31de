// Stand-in for UNET's UnityEngine.Networking.MsgType message ids (engine networking stand-in, not the engine's code).
namespace UnityEngine.Networking
{
    public class MsgType
    {
        public const short LocalPlayerTransform = 6;
        public const short UpdateVars = 8;
        public const short ObjectSpawnScene = 10;
        public const short Connect = 32;
        public const short Disconnect = 33;
    }
}
