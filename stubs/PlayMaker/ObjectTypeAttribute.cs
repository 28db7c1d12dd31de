// Stand-in for PlayMaker's ObjectTypeAttribute: the type an object or enum field takes (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class ObjectTypeAttribute : Attribute
    {
        public readonly Type ObjectType;

        public ObjectTypeAttribute(Type objectType) { ObjectType = objectType; }
    }
}
