// Stand-in for Odin Inspector's ShowOdinSerializedPropertiesInInspectorAttribute (an inspector attribute; inert).
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ShowOdinSerializedPropertiesInInspectorAttribute : Attribute
    {
    }
}
