// Stand-in for Odin Serializer's ISupportsPrefabSerialization.
namespace Sirenix.Serialization
{
    public interface ISupportsPrefabSerialization
    {
        SerializationData SerializationData { get; set; }
    }
}
