// Stand-in for Odin Serializer's SerializationData: the data Odin keeps beside what the engine serializes; empty here, the engine stand-in copies the fields itself.
using System;

namespace Sirenix.Serialization
{
    [Serializable]
    public struct SerializationData
    {
    }
}
