// Stand-in for Rewired's ActionIdPropertyAttribute (inspector attribute naming the class of action id constants).
using System;

namespace Rewired
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ActionIdPropertyAttribute : Attribute
    {
        public readonly Type Type;

        public ActionIdPropertyAttribute(Type type)
        {
            Type = type;
        }
    }
}
