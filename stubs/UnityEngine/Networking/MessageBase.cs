// Stand-in for UNET's UnityEngine.Networking.MessageBase: a message that writes and reads its own fields (engine networking stand-in, not the engine's code).
namespace UnityEngine.Networking
{
    public abstract class MessageBase
    {
        public virtual void Deserialize(NetworkReader reader) { }
        public virtual void Serialize(NetworkWriter writer) { }
    }
}
