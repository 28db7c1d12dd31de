// Stand-in for UnityEngine.ISerializationCallbackReceiver (engine serialization callbacks).
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
