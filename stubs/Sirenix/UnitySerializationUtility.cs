// Stand-in for Odin Serializer's UnitySerializationUtility: nothing to add, since the engine stand-in's Instantiate already copies the fields Odin would serialize.
namespace Sirenix.Serialization
{
    public static class UnitySerializationUtility
    {
        public static void SerializeUnityObject(UnityEngine.Object unityObject, ref SerializationData data) { }
        public static void DeserializeUnityObject(UnityEngine.Object unityObject, ref SerializationData data) { }
    }
}
