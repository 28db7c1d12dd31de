// Stand-in for UnityEngine.ISerializationCallbackReceiver (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
    }
}
