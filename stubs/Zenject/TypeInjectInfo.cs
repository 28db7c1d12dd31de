// Stand-in for Zenject's reflection of injectable members: constructor, fields, properties and [Inject] methods (own code, not Zenject's).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    internal class InjectableInfo
    {
        public Type MemberType;
        public object Id;
        public bool Optional;
        public InjectSources Source;
        public string Name;
        public Action<object, object> Setter;
        public bool HasDefault;
        public object DefaultValue;
    }

    internal class InjectMethodInfo
    {
        public MethodInfo Method;
        public InjectableInfo[] Params;
    }

    internal class TypeInjectInfo
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, TypeInjectInfo> cache = new Dictionary<Type, TypeInjectInfo>();

        public ConstructorInfo Constructor;
        public InjectableInfo[] ConstructorParams = new InjectableInfo[0];
        public readonly List<InjectableInfo> Members = new List<InjectableInfo>();
        public readonly List<InjectMethodInfo> Methods = new List<InjectMethodInfo>();
        public bool HasInjectables => Members.Count > 0 || Methods.Count > 0;

        public static TypeInjectInfo Get(Type type)
        {
            lock (cache)
            {
                if (!cache.TryGetValue(type, out var info)) cache[type] = info = Build(type);
                return info;
            }
        }

        private static TypeInjectInfo Build(Type type)
        {
            var info = new TypeInjectInfo();
            if (!type.IsAbstract && !type.IsInterface && !typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                info.Constructor = ChooseConstructor(type);
                if (info.Constructor != null) info.ConstructorParams = info.Constructor.GetParameters().Select(FromParameter).ToArray();
            }
            if (type.IsPrimitive || type == typeof(string) || type.IsArray || type.Namespace == "System" || type.Namespace == "UnityEngine") return info;

            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t.Namespace != "UnityEngine"; t = t.BaseType) chain.Insert(0, t);
            var seenMethods = new HashSet<MethodInfo>();
            foreach (var t in chain)
            {
                foreach (var f in t.GetFields(Declared))
                {
                    var m = FromMember(f, f.FieldType);
                    if (m == null) continue;
                    m.Setter = f.SetValue;
                    info.Members.Add(m);
                }
                foreach (var p in t.GetProperties(Declared))
                {
                    var m = FromMember(p, p.PropertyType);
                    if (m == null) continue;
                    if (p.CanWrite) m.Setter = p.SetValue;
                    else
                    {
                        var backing = t.GetField("<" + p.Name + ">k__BackingField", Declared);
                        if (backing == null) throw new ZenjectException($"Property '{t.Name}.{p.Name}' has [Inject] but no setter.");
                        m.Setter = backing.SetValue;
                    }
                    info.Members.Add(m);
                }
                foreach (var method in t.GetMethods(Declared))
                {
                    if (!IsInjectable(method)) continue;
                    // A virtual [Inject] method is called once, through its base definition (virtual dispatch reaches the override).
                    if (!seenMethods.Add(method.GetBaseDefinition())) continue;
                    info.Methods.Add(new InjectMethodInfo { Method = method, Params = method.GetParameters().Select(FromParameter).ToArray() });
                }
            }
            return info;
        }

        private static ConstructorInfo ChooseConstructor(Type type)
        {
            var all = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var marked = all.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), false));
            if (marked != null) return marked;
            var candidates = all.Where(c => c.IsPublic).ToArray();
            if (candidates.Length == 0) candidates = all;
            // Among several constructors without [Inject], this stub takes the one with the most
            // parameters, while Zenject takes one with the fewest.
            return candidates.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
        }

        private static bool IsInjectable(MemberInfo m) =>
            m.IsDefined(typeof(InjectAttribute), false) || m.IsDefined(typeof(InjectOptionalAttribute), false) || m.IsDefined(typeof(InjectLocalAttribute), false);

        private static InjectableInfo FromMember(MemberInfo member, Type memberType)
        {
            if (!IsInjectable(member)) return null;
            var info = Describe(member, memberType, member.Name);
            return info;
        }

        private static InjectableInfo FromParameter(ParameterInfo p)
        {
            var info = Describe(p, p.ParameterType, p.Name);
            if (p.HasDefaultValue)
            {
                info.Optional = true;
                info.HasDefault = true;
                info.DefaultValue = p.DefaultValue;
            }
            return info;
        }

        private static InjectableInfo Describe(ICustomAttributeProvider provider, Type memberType, string name)
        {
            var inject = (InjectAttribute)provider.GetCustomAttributes(typeof(InjectAttribute), false).FirstOrDefault();
            bool optional = provider.IsDefined(typeof(InjectOptionalAttribute), false) || (inject != null && inject.Optional);
            var source = provider.IsDefined(typeof(InjectLocalAttribute), false) ? InjectSources.Local : inject?.Source ?? InjectSources.Any;
            return new InjectableInfo { MemberType = memberType, Id = inject?.Id, Optional = optional, Source = source, Name = name };
        }
    }
}
