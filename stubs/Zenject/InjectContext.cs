// Stand-in for Zenject's InjectContext: what is being injected, where, and with which id (own code, not Zenject's).
using System;
using System.Collections.Generic;

namespace Zenject
{
    public class InjectContext
    {
        public DiContainer Container;
        public Type MemberType;
        public object Identifier;
        public bool Optional;
        public Type ObjectType;
        public object ObjectInstance;
        public string MemberName;
        public InjectContext ParentContext;
        public InjectSources SourceType;

        public InjectContext() { }
        public InjectContext(DiContainer container, Type memberType, object identifier = null, bool optional = false)
        {
            Container = container; MemberType = memberType; Identifier = identifier; Optional = optional;
        }

        internal InjectContext Sub(DiContainer container, Type memberType, object identifier)
        {
            var c = (InjectContext)MemberwiseClone();
            c.Container = container; c.MemberType = memberType; c.Identifier = identifier; c.ParentContext = this;
            c.SourceType = InjectSources.Any;
            return c;
        }

        /// <summary>"A -> B -> C": the chain of objects being built, for error messages.</summary>
        internal string Chain()
        {
            var names = new List<string>();
            for (var c = this; c != null; c = c.ParentContext)
                if (c.ObjectType != null && (names.Count == 0 || names[0] != c.ObjectType.Name)) names.Insert(0, c.ObjectType.Name);
            return string.Join(" -> ", names);
        }
    }

    /// <summary>An extra argument handed to Instantiate or a factory, matched to members by type.</summary>
    internal struct TypeValuePair
    {
        public Type Type;
        public object Value;
        public TypeValuePair(Type type, object value) { Type = type; Value = value; }
    }
}
