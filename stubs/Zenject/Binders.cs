// Stand-in for Zenject's fluent binding chain (Bind<T>().To<C>().From...().AsSingle()...) (own code, not Zenject's).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public enum ScopeTypes { Unset, Transient, Cached, Singleton }

    internal enum FromKinds
    {
        New, Instance, Method, CustomFactory, Resolve, ResolveGetter, ComponentInNewPrefab, ComponentInNewPrefabResource,
        NewComponentOnNewGameObject, NewComponentOnNewPrefab, NewComponentOn, ComponentOn, ComponentInHierarchy,
        ComponentsInHierarchy, ScriptableObjectResource, NewScriptableObjectResource, Factory
    }

    /// <summary>One Bind statement: its contracts, concrete types, source, scope and condition. Read when resolved, so the chain may be finished later.</summary>
    internal class BindInfo
    {
        public readonly DiContainer Owner;
        public readonly List<Type> Contracts;
        public List<Type> ToTypes = new List<Type>();
        public object Id;
        public ScopeTypes Scope;
        public FromKinds Kind;
        public object Instance;
        public Object Prefab;
        public string ResourcePath;
        public GameObject Target;
        public Func<InjectContext, object> Method;
        public Type FactoryType;
        public object FactoryInstance;
        public object ResolveId;
        public Type GetterSource;
        public Func<object, object> Getter;
        public readonly List<TypeValuePair> Args = new List<TypeValuePair>();
        public Func<InjectContext, bool> Condition;
        public bool NonLazy;
        public string GameObjectName;
        public string GroupName;
        public Transform Parent;
        public readonly Dictionary<Type, List<object>> Cache = new Dictionary<Type, List<object>>();
        public BindInfo Inner;          // for factory bindings: how the factory builds its values
        public Type ValueType;

        public BindInfo(DiContainer owner, IEnumerable<Type> contracts)
        {
            Owner = owner;
            Contracts = contracts.ToList();
        }

        public IEnumerable<Type> ConcretesFor(Type contract) => ToTypes.Count == 0 ? new[] { contract } : (IEnumerable<Type>)ToTypes;

        public void AddCondition(Func<InjectContext, bool> condition)
        {
            var previous = Condition;
            // Here a second When* call narrows the condition, so both must hold. In Zenject, each
            // When* call replaces the condition set before it.
            Condition = previous == null ? condition : ctx => previous(ctx) && condition(ctx);
        }

        public static Func<InjectContext, bool> InjectedInto(Type[] targets) =>
            ctx => ctx.ObjectType != null && targets.Any(t => t.IsAssignableFrom(ctx.ObjectType));
    }

    public class ConcreteIdBinder<TContract>
    {
        internal readonly BindInfo Info;
        internal ConcreteIdBinder(BindInfo info) { Info = info; }

        /// <summary>
        /// Each step returns the same binder, so here steps may come in any order and a later call
        /// overrides an earlier one. Zenject's binders fix the order of the chain through their
        /// return types.
        /// </summary>
        private ConcreteIdBinder<TContract> Set(Action<BindInfo> change) { change(Info); return this; }
        private ConcreteIdBinder<TContract> From(FromKinds kind, Action<BindInfo> change = null) =>
            Set(i => { i.Kind = kind; change?.Invoke(i); });

        public ConcreteIdBinder<TContract> To<TConcrete>() => To(typeof(TConcrete));
        public ConcreteIdBinder<TContract> To(params Type[] concreteTypes) => Set(i => i.ToTypes = concreteTypes.ToList());
        public ConcreteIdBinder<TContract> WithId(object id) => Set(i => i.Id = id);

        public ConcreteIdBinder<TContract> FromInstance(TContract instance) => From(FromKinds.Instance, i => i.Instance = instance);
        public ConcreteIdBinder<TContract> FromMethod(Func<InjectContext, TContract> method) => From(FromKinds.Method, i => i.Method = ctx => method(ctx));
        public ConcreteIdBinder<TContract> FromResolve() => From(FromKinds.Resolve, i => i.ResolveId = null);
        public ConcreteIdBinder<TContract> FromResolveGetter<TObj>(Func<TObj, TContract> getter) =>
            From(FromKinds.ResolveGetter, i => { i.GetterSource = typeof(TObj); i.Getter = o => getter((TObj)o); });
        public ConcreteIdBinder<TContract> FromComponentInNewPrefab(Object prefab) => From(FromKinds.ComponentInNewPrefab, i => i.Prefab = prefab);
        public ConcreteIdBinder<TContract> FromComponentInNewPrefabResource(string resourcePath) => From(FromKinds.ComponentInNewPrefabResource, i => i.ResourcePath = resourcePath);
        public ConcreteIdBinder<TContract> FromNewComponentOnNewGameObject() => From(FromKinds.NewComponentOnNewGameObject);
        public ConcreteIdBinder<TContract> FromComponentInHierarchy() => From(FromKinds.ComponentInHierarchy);

        public ConcreteIdBinder<TContract> WithGameObjectName(string name) => Set(i => i.GameObjectName = name);
        public ConcreteIdBinder<TContract> UnderTransformGroup(string groupName) => Set(i => i.GroupName = groupName);

        public ConcreteIdBinder<TContract> AsSingle() => Set(i => i.Scope = ScopeTypes.Singleton);
        public ConcreteIdBinder<TContract> AsCached() => Set(i => i.Scope = ScopeTypes.Cached);
        public ConcreteIdBinder<TContract> AsTransient() => Set(i => i.Scope = ScopeTypes.Transient);
        public ConcreteIdBinder<TContract> NonLazy() => Set(i => i.NonLazy = true);

        public ConcreteIdBinder<TContract> WhenInjectedInto<T>() => WhenInjectedInto(typeof(T));
        public ConcreteIdBinder<TContract> WhenInjectedInto(params Type[] targets) => Set(i => i.AddCondition(BindInfo.InjectedInto(targets)));
    }

    /// <summary>The chain after BindFactory / BindIFactory: From* choose how values are built, When*/WithId apply to the factory itself.</summary>
    public class FactoryBinder<TValue>
    {
        internal readonly BindInfo Outer;
        private BindInfo Inner => Outer.Inner;
        internal FactoryBinder(BindInfo outer) { Outer = outer; }

        private FactoryBinder<TValue> SetInner(Action<BindInfo> change) { change(Inner); return this; }
        private FactoryBinder<TValue> SetOuter(Action<BindInfo> change) { change(Outer); return this; }

        public FactoryBinder<TValue> FromComponentInNewPrefab(Object prefab) => SetInner(i => { i.Kind = FromKinds.ComponentInNewPrefab; i.Prefab = prefab; });
        public FactoryBinder<TValue> FromFactory<TCustomFactory>() where TCustomFactory : IFactory =>
            SetInner(i => { i.Kind = FromKinds.CustomFactory; i.FactoryType = typeof(TCustomFactory); });

        public FactoryBinder<TValue> WhenInjectedInto<T>() => WhenInjectedInto(typeof(T));
        public FactoryBinder<TValue> WhenInjectedInto(params Type[] targets) => SetOuter(i => i.AddCondition(BindInfo.InjectedInto(targets)));
    }
}
