// Stand-in for Zenject's DiContainer: bindings, resolving, instantiating and injecting (own code for the project's small container, not Zenject's).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class DiContainer : IInstantiator
    {
        private static readonly ConditionalWeakTable<object, object> injected = new ConditionalWeakTable<object, object>();
        [ThreadStatic] private static List<(BindInfo, Type)> building;

        private readonly DiContainer[] parents;
        private readonly Dictionary<Type, List<BindInfo>> bindings = new Dictionary<Type, List<BindInfo>>();
        private readonly List<BindInfo> allBindings = new List<BindInfo>();
        private readonly Dictionary<Type, List<object>> singletons = new Dictionary<Type, List<object>>();
        private readonly List<object> injectQueue = new List<object>();

        public DiContainer() : this(null) { }

        public DiContainer(DiContainer parentContainer)
        {
            parents = parentContainer == null ? new DiContainer[0] : new[] { parentContainer };
            // Only DiContainer is bound to the container itself. Zenject's constructor also binds
            // IInstantiator to the same instance, so in this stub resolving IInstantiator finds no
            // binding unless one is added.
            Bind<DiContainer>().FromInstance(this);
        }

        /// <summary>Where new GameObjects go when no parent is given (the ProjectContext's transform for the project container; null = scene root).</summary>
        public Transform DefaultParent { get; set; }

        public DiContainer CreateSubContainer() => new DiContainer(this) { DefaultParent = DefaultParent };

        // ---------------------------------------------------------------- binding

        private BindInfo AddBinding(IEnumerable<Type> contracts)
        {
            var info = new BindInfo(this, contracts);
            foreach (var contract in info.Contracts)
            {
                if (contract == null) throw new ZenjectException("Bind was given a null type.");
                if (!bindings.TryGetValue(contract, out var list)) bindings[contract] = list = new List<BindInfo>();
                list.Add(info);
            }
            allBindings.Add(info);
            return info;
        }

        public ConcreteIdBinder<TContract> Bind<TContract>() => new ConcreteIdBinder<TContract>(AddBinding(new[] { typeof(TContract) }));
        public ConcreteIdBinder<object> Bind(params Type[] contractTypes) => new ConcreteIdBinder<object>(AddBinding(contractTypes ?? new Type[] { null }));
        public ConcreteIdBinder<object> BindInterfacesTo<T>() => BindInterfacesTo(typeof(T));
        public ConcreteIdBinder<object> BindInterfacesTo(Type type) => Bind(NotNull(type).GetInterfaces()).To(type);
        public ConcreteIdBinder<object> BindInterfacesAndSelfTo<T>() => BindInterfacesAndSelfTo(typeof(T));
        public ConcreteIdBinder<object> BindInterfacesAndSelfTo(Type type) => Bind(NotNull(type).GetInterfaces().Concat(new[] { type }).ToArray()).To(type);
        public ConcreteIdBinder<TContract> BindInstance<TContract>(TContract instance) => Bind<TContract>().FromInstance(instance);

        public ConcreteIdBinder<TContract> Rebind<TContract>()
        {
            Unbind<TContract>();
            return Bind<TContract>();
        }

        public bool Unbind<TContract>() => Unbind(typeof(TContract));
        /// <summary>
        /// This stub removes every binding of the contract, including those with an identifier.
        /// Zenject's Unbind without an identifier removes only the binding that has no identifier.
        /// </summary>
        public bool Unbind(Type contractType) => bindings.Remove(contractType);

        public bool HasBinding<TContract>() => HasBinding(typeof(TContract));
        public bool HasBinding(Type contractType) => HasBindingId(contractType, null);
        public bool HasBindingId(Type contractType, object identifier) => HasBinding(new InjectContext(this, contractType, identifier));
        public bool HasBinding(InjectContext context) => SearchOrder(context.SourceType).Any(c => c.Matches(context, context.MemberType).Count > 0);

        private bool IsBound(BindInfo info) => info.Contracts.Any(c => bindings.TryGetValue(c, out var list) && list.Contains(info));

        public FactoryBinder<TValue> BindFactory<TValue, TFactory>() where TFactory : Factory<TValue> =>
            BindFactoryCore<TValue>(typeof(TFactory), typeof(TFactory));
        public FactoryBinder<TValue> BindFactory<TParam1, TValue, TFactory>() where TFactory : Factory<TParam1, TValue> =>
            BindFactoryCore<TValue>(typeof(TFactory), typeof(TFactory));
        public FactoryBinder<TValue> BindIFactory<TParam1, TParam2, TValue>() =>
            BindFactoryCore<TValue>(typeof(IFactory<TParam1, TParam2, TValue>), typeof(Factory<TParam1, TParam2, TValue>));

        private FactoryBinder<TValue> BindFactoryCore<TValue>(Type contract, Type factoryType)
        {
            var outer = AddBinding(new[] { contract });
            outer.ToTypes.Add(factoryType);
            outer.Kind = FromKinds.Factory;
            outer.Scope = ScopeTypes.Cached;
            outer.ValueType = typeof(TValue);
            outer.Inner = new BindInfo(this, new[] { typeof(TValue) }) { Kind = FromKinds.New };
            return new FactoryBinder<TValue>(outer);
        }

        public void Install<TInstaller>() where TInstaller : InstallerBase => Install<TInstaller>(new object[0]);
        public void Install<TInstaller>(object[] extraArgs) where TInstaller : InstallerBase => Instantiate<TInstaller>(extraArgs).InstallBindings();

        // ---------------------------------------------------------------- resolving

        public TContract Resolve<TContract>() => (TContract)Resolve(typeof(TContract));
        public object Resolve(Type contractType) => Resolve(new InjectContext(this, contractType));
        public TContract ResolveId<TContract>(object identifier) => (TContract)Resolve(new InjectContext(this, typeof(TContract), identifier));
        public TContract TryResolve<TContract>() where TContract : class => (TContract)TryResolve(typeof(TContract));
        public object TryResolve(Type contractType) => Resolve(new InjectContext(this, contractType, null, true));
        public List<TContract> ResolveAll<TContract>() => ResolveAll(typeof(TContract)).Cast<TContract>().ToList();
        public IList ResolveAll(Type contractType) => ResolveAll(new InjectContext(this, contractType, null, true));
        public IList ResolveAll(InjectContext context) => (IList)MakeCollection(typeof(List<>).MakeGenericType(context.MemberType), context.MemberType, ResolveAllCore(context));
        public object Resolve(InjectContext context) => TryResolveCore(context, out var value) ? value : Default(context.MemberType);

        /// <summary>
        /// One value for the context: the closest container with a matching binding wins; among several there, a single
        /// conditional one is preferred. Collections (List/IEnumerable/array) with no binding of their own gather every match.
        /// Not found: false when optional, else ZenjectException.
        /// </summary>
        internal bool TryResolveCore(InjectContext ctx, out object value)
        {
            var type = ctx.MemberType;
            foreach (var container in SearchOrder(ctx.SourceType))
            {
                var matches = container.Matches(ctx, type);
                if (matches.Count == 0) continue;
                if (matches.Count > 1)
                {
                    var conditional = matches.Where(m => m.Info.Condition != null).ToList();
                    if (conditional.Count != 1)
                        throw new ZenjectException($"Found {matches.Count} bindings for '{Describe(ctx)}' where one was expected, while injecting into '{ctx.ObjectType?.Name ?? "(root)"}'. Object graph: {ctx.Chain()}");
                    matches = conditional;
                }
                var instances = container.Provide(matches[0].Info, matches[0].Concrete, ctx);
                if (instances.Count > 1) throw new ZenjectException($"Binding for '{Describe(ctx)}' gave {instances.Count} instances where one was expected.");
                if (instances.Count == 1) { value = instances[0]; return true; }
                break;
            }
            var element = CollectionElement(type);
            if (element != null)
            {
                var sub = ctx.Sub(this, element, ctx.Identifier);
                sub.SourceType = ctx.SourceType;
                sub.ParentContext = ctx.ParentContext;
                value = MakeCollection(type, element, ResolveAllCore(sub));
                return true;
            }
            if (!ctx.Optional)
                throw new ZenjectException($"Unable to resolve '{Describe(ctx)}' while injecting into '{ctx.ObjectType?.Name ?? "(root)"}'" +
                    (ctx.MemberName != null ? $" (member '{ctx.MemberName}')" : "") + $". Object graph: {ctx.Chain()}");
            value = Default(type);
            return false;
        }

        private List<object> ResolveAllCore(InjectContext ctx)
        {
            var result = new List<object>();
            foreach (var container in SearchOrder(ctx.SourceType))
                foreach (var (info, concrete) in container.Matches(ctx, ctx.MemberType))
                    result.AddRange(container.Provide(info, concrete, ctx));
            return result;
        }

        private IEnumerable<DiContainer> SearchOrder(InjectSources source)
        {
            if (source == InjectSources.Any || source == InjectSources.Local) yield return this;
            if (source == InjectSources.Local) yield break;
            if (source == InjectSources.Parent)
            {
                foreach (var p in parents) yield return p;
                yield break;
            }
            foreach (var a in Ancestors()) yield return a;
        }

        private IEnumerable<DiContainer> Ancestors()
        {
            foreach (var p in parents)
            {
                yield return p;
                foreach (var a in p.Ancestors()) yield return a;
            }
        }

        private List<(BindInfo Info, Type Concrete)> Matches(InjectContext ctx, Type type)
        {
            var result = new List<(BindInfo, Type)>();
            if (type == null || !bindings.TryGetValue(type, out var list)) return result;
            foreach (var info in list.ToArray())
                if (Equals(info.Id, ctx.Identifier) && (info.Condition == null || info.Condition(ctx)))
                    foreach (var concrete in info.ConcretesFor(type)) result.Add((info, concrete));
            return result;
        }

        /// <summary>The instances a binding gives, applying its scope. AsSingle of a created object is one per container and concrete type.</summary>
        private List<object> Provide(BindInfo info, Type concrete, InjectContext ctx)
        {
            if (info.Kind == FromKinds.Instance)
            {
                LazyInject(info.Instance);
                return new List<object> { info.Instance };
            }
            if (info.Scope == ScopeTypes.Unset || info.Scope == ScopeTypes.Transient) return Create(info, concrete, ctx, null, null);
            var cache = info.Scope == ScopeTypes.Singleton && CreatesObjects(info.Kind) ? singletons : info.Cache;
            if (cache.TryGetValue(concrete, out var cached)) return cached;
            var created = Create(info, concrete, ctx, null, o => cache[concrete] = new List<object> { o });
            cache[concrete] = created;
            return created;
        }

        private static bool CreatesObjects(FromKinds kind) =>
            kind != FromKinds.Method && kind != FromKinds.Resolve && kind != FromKinds.ResolveGetter && kind != FromKinds.ComponentOn &&
            kind != FromKinds.ComponentInHierarchy && kind != FromKinds.ComponentsInHierarchy && kind != FromKinds.CustomFactory;

        private List<object> Create(BindInfo info, Type concrete, InjectContext ctx, TypeValuePair[] runtimeArgs, Action<object> onCreated)
        {
            building ??= new List<(BindInfo, Type)>();
            var key = (info, concrete);
            if (building.Contains(key)) throw new ZenjectException($"Circular dependency found while building '{Pretty(concrete)}'. Object graph: {ctx.Chain()} -> {concrete.Name}");
            building.Add(key);
            try
            {
                var args = new List<TypeValuePair>(info.Args);
                if (runtimeArgs != null) args.AddRange(runtimeArgs);
                switch (info.Kind)
                {
                    case FromKinds.New:
                        return One(InstantiateCore(concrete, args, ctx, onCreated, info));
                    case FromKinds.Method:
                        return One(info.Method(ctx));
                    case FromKinds.Resolve:
                    {
                        var sub = ctx.Sub(this, concrete, info.ResolveId);
                        sub.Optional = ctx.Optional;
                        return TryResolveCore(sub, out var value) ? One(value) : new List<object>();
                    }
                    case FromKinds.ResolveGetter:
                        return One(info.Getter(Resolve(ctx.Sub(this, info.GetterSource, null))));
                    case FromKinds.CustomFactory:
                        info.FactoryInstance ??= InstantiateCore(info.FactoryType, new List<TypeValuePair>(), ctx, null, null);
                        return One(InvokeCreate(info.FactoryInstance, runtimeArgs ?? new TypeValuePair[0]));
                    case FromKinds.Factory:
                    {
                        var factory = (FactoryBase)InstantiateCore(concrete, args, ctx, null, null);
                        factory.Setup(this, info.Inner, info.ValueType);
                        return One(factory);
                    }
                    case FromKinds.ComponentInNewPrefab:
                    case FromKinds.ComponentInNewPrefabResource:
                    {
                        var prefab = info.Kind == FromKinds.ComponentInNewPrefab ? info.Prefab : LoadPrefab(info.ResourcePath);
                        PrefabCore(prefab, ParentFor(info), go => go.GetComponentsInChildren(concrete, true).FirstOrDefault(), args, ctx, onCreated, out var target, info.GameObjectName);
                        return One(target);
                    }
                    case FromKinds.NewComponentOnNewPrefab:
                        PrefabCore(info.Prefab, ParentFor(info), go => go.AddComponent(concrete), args, ctx, onCreated, out var added, info.GameObjectName);
                        return One(added);
                    case FromKinds.NewComponentOnNewGameObject:
                        return One(AddComponentCore(NewGameObject(info.GameObjectName ?? concrete.Name, ParentFor(info)), concrete, args, ctx, onCreated));
                    case FromKinds.NewComponentOn:
                        return One(AddComponentCore(info.Target, concrete, args, ctx, onCreated));
                    case FromKinds.ComponentOn:
                        return info.Target.GetComponents(concrete).Cast<object>().ToList();
                    case FromKinds.ComponentInHierarchy:
                        return SceneComponents(concrete).Take(1).ToList();
                    case FromKinds.ComponentsInHierarchy:
                        return SceneComponents(concrete).ToList();
                    case FromKinds.ScriptableObjectResource:
                    case FromKinds.NewScriptableObjectResource:
                    {
                        var asset = Resources.Load(info.ResourcePath, concrete);
                        if (asset == null) throw new ZenjectException($"Could not find resource '{info.ResourcePath}' of type '{concrete.Name}'.");
                        if (info.Kind == FromKinds.NewScriptableObjectResource) asset = Object.Instantiate(asset);
                        onCreated?.Invoke(asset);
                        InjectCore(asset, args, ctx);
                        return One(asset);
                    }
                    default:
                        throw new ZenjectException("Unknown binding kind " + info.Kind);
                }
            }
            finally
            {
                building.Remove(key);
            }
        }

        internal object CreateFactoryValue(BindInfo inner, Type valueType, TypeValuePair[] args)
        {
            var concrete = inner.ToTypes.Count > 0 ? inner.ToTypes[0] : valueType;
            return inner.Owner.Create(inner, concrete, new InjectContext(inner.Owner, valueType), args, null).FirstOrDefault();
        }

        private static object InvokeCreate(object factory, TypeValuePair[] args)
        {
            var iface = factory.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.Name.StartsWith("IFactory`") && i.GetGenericArguments().Length == args.Length + 1)
                ?? throw new ZenjectException($"'{factory.GetType().Name}' is not an IFactory taking {args.Length} parameter(s).");
            try { return iface.GetMethod("Create").Invoke(factory, args.Select(a => a.Value).ToArray()); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        // ---------------------------------------------------------------- instantiating

        public T Instantiate<T>() => (T)Instantiate(typeof(T));
        public T Instantiate<T>(IEnumerable<object> extraArgs) => (T)Instantiate(typeof(T), extraArgs);
        public object Instantiate(Type concreteType) => Instantiate(concreteType, null);
        public object Instantiate(Type concreteType, IEnumerable<object> extraArgs) => InstantiateCore(NotNull(concreteType), ToPairs(extraArgs), null, null, null);

        public T InstantiateComponent<T>(GameObject gameObject) where T : Component => (T)InstantiateComponent(typeof(T), gameObject, null);
        public T InstantiateComponent<T>(GameObject gameObject, IEnumerable<object> extraArgs) where T : Component => (T)InstantiateComponent(typeof(T), gameObject, extraArgs);
        public Component InstantiateComponent(Type componentType, GameObject gameObject) => InstantiateComponent(componentType, gameObject, null);
        public Component InstantiateComponent(Type componentType, GameObject gameObject, IEnumerable<object> extraArgs) =>
            AddComponentCore(gameObject, NotNull(componentType), ToPairs(extraArgs), null, null);
        public T InstantiateComponentOnNewGameObject<T>(string gameObjectName = null) where T : Component => InstantiateComponentOnNewGameObject<T>(gameObjectName, null);
        public T InstantiateComponentOnNewGameObject<T>(string gameObjectName, IEnumerable<object> extraArgs) where T : Component =>
            (T)AddComponentCore(NewGameObject(gameObjectName ?? typeof(T).Name, DefaultParent), typeof(T), ToPairs(extraArgs), null, null);

        public GameObject InstantiatePrefab(Object prefab) => InstantiatePrefab(prefab, null);
        public GameObject InstantiatePrefab(Object prefab, Transform parentTransform) =>
            PrefabCore(prefab, parentTransform, null, new List<TypeValuePair>(), null, null, out _, null);
        public GameObject InstantiatePrefabResource(string resourcePath) => InstantiatePrefabResource(resourcePath, null);
        public GameObject InstantiatePrefabResource(string resourcePath, Transform parentTransform) => InstantiatePrefab(LoadPrefab(resourcePath), parentTransform);

        private object InstantiateCore(Type concrete, List<TypeValuePair> args, InjectContext parent, Action<object> onCreated, BindInfo info)
        {
            if (concrete.IsAbstract || concrete.IsInterface)
                throw new ZenjectException($"Cannot instantiate '{Pretty(concrete)}': it is abstract or an interface (bind it To a concrete type). Object graph: {parent?.Chain()}");
            if (typeof(Component).IsAssignableFrom(concrete))
                return AddComponentCore(NewGameObject(info?.GameObjectName ?? concrete.Name, ParentFor(info)), concrete, args, parent, onCreated);
            if (typeof(ScriptableObject).IsAssignableFrom(concrete))
            {
                var so = ScriptableObject.CreateInstance(concrete);
                onCreated?.Invoke(so);
                InjectCore(so, args, parent);
                return so;
            }
            var typeInfo = TypeInjectInfo.Get(concrete);
            object obj;
            if (typeInfo.Constructor == null)
            {
                if (!concrete.IsValueType) throw new ZenjectException($"'{Pretty(concrete)}' has no constructor to instantiate it with.");
                obj = Activator.CreateInstance(concrete);
            }
            else
            {
                var values = new object[typeInfo.ConstructorParams.Length];
                for (int i = 0; i < values.Length; i++) values[i] = ResolveParameter(typeInfo.ConstructorParams[i], concrete, null, args, parent);
                try { obj = typeInfo.Constructor.Invoke(values); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            }
            onCreated?.Invoke(obj);
            InjectCore(obj, args, parent);
            return obj;
        }

        /// <summary>Adds the component with its GameObject deactivated, so Awake/OnEnable run after injection.</summary>
        private Component AddComponentCore(GameObject gameObject, Type componentType, List<TypeValuePair> args, InjectContext parent, Action<object> onCreated)
        {
            if (gameObject == null) throw new ZenjectException($"Cannot add '{componentType.Name}': the GameObject is null.");
            bool wasActive = gameObject.activeSelf;
            if (wasActive) gameObject.SetActive(false);
            try
            {
                var component = gameObject.AddComponent(componentType);
                onCreated?.Invoke(component);
                InjectCore(component, args, parent);
                return component;
            }
            finally
            {
                if (wasActive) gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Copies a prefab: the original is deactivated for the copy, the copy's MonoBehaviours are injected (children first),
        /// then the copy is activated if the original was active, so Awake runs after injection.
        /// </summary>
        private GameObject PrefabCore(Object prefab, Transform parent, Func<GameObject, Component> pickTarget, List<TypeValuePair> args,
            InjectContext ctx, Action<object> onCreated, out Component target, string name)
        {
            var source = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (source == null) throw new ZenjectException("The prefab to instantiate is null. Object graph: " + ctx?.Chain());
            parent = parent != null ? parent : DefaultParent;
            bool wasActive = source.activeSelf;
            if (wasActive) source.SetActive(false);
            GameObject copy;
            try { copy = parent != null ? Object.Instantiate(source, parent) : Object.Instantiate(source); }
            finally { if (wasActive) source.SetActive(true); }
            if (name != null) copy.name = name;
            target = pickTarget?.Invoke(copy);
            if (pickTarget != null && target == null)
                throw new ZenjectException($"The prefab '{source.name}' has no component of the requested type. Object graph: {ctx?.Chain()}");
            if (target != null) onCreated?.Invoke(target);
            foreach (var mb in InjectableMonoBehaviours(copy))
                InjectCore(mb, ReferenceEquals(mb, target) ? args : new List<TypeValuePair>(), ctx);
            if (wasActive) copy.SetActive(true);
            return copy;
        }

        private static GameObject LoadPrefab(string resourcePath)
        {
            var prefab = Resources.Load<GameObject>(resourcePath);
            if (prefab == null) throw new ZenjectException($"Could not find a prefab at resource location '{resourcePath}'.");
            return prefab;
        }

        private static GameObject NewGameObject(string name, Transform parent)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        private Transform ParentFor(BindInfo info)
        {
            if (info?.Parent != null) return info.Parent;
            if (info?.GroupName == null) return DefaultParent;
            if (DefaultParent != null)
            {
                var existing = DefaultParent.Find(info.GroupName);
                if (existing != null) return existing;
            }
            else
            {
                foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
                    if (root.name == info.GroupName) return root.transform;
            }
            return NewGameObject(info.GroupName, DefaultParent).transform;
        }

        private static IEnumerable<object> SceneComponents(Type type) =>
            SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(r => r.GetComponentsInChildren(type, true));

        // ---------------------------------------------------------------- injecting

        public void Inject(object injectable) => Inject(injectable, null);
        public void Inject(object injectable, IEnumerable<object> extraArgs)
        {
            if (injectable == null) throw new ZenjectException("Cannot inject into null.");
            InjectCore(injectable, ToPairs(extraArgs), null);
        }

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var mb in InjectableMonoBehaviours(gameObject)) Inject(mb);
        }

        public void QueueForInject(object instance) => injectQueue.Add(instance);

        /// <summary>Injects what was queued and the bound instances not injected yet, then builds the NonLazy bindings.</summary>
        public void ResolveRoots()
        {
            FlushInjectQueue();
            foreach (var info in allBindings.ToArray())
            {
                if (!IsBound(info)) continue;
                if (info.Kind == FromKinds.Instance) LazyInject(info.Instance);
                if (!info.NonLazy) continue;
                foreach (var concrete in info.Contracts.SelectMany(info.ConcretesFor).Distinct().ToList())
                    Provide(info, concrete, new InjectContext(this, concrete));
            }
        }

        public void FlushInjectQueue()
        {
            while (injectQueue.Count > 0)
            {
                var instance = injectQueue[0];
                injectQueue.RemoveAt(0);
                if (instance != null && !IsInjected(instance)) InjectCore(instance, new List<TypeValuePair>(), null);
            }
        }

        internal static bool IsInjected(object instance) => injected.TryGetValue(instance, out _);

        private void LazyInject(object instance)
        {
            if (instance == null || instance.GetType().IsValueType || IsInjected(instance)) return;
            if (TypeInjectInfo.Get(instance.GetType()).HasInjectables) InjectCore(instance, new List<TypeValuePair>(), null);
        }

        /// <summary>Fields and properties (base classes first, private ones too), then [Inject] methods base class first.</summary>
        private void InjectCore(object obj, List<TypeValuePair> args, InjectContext parent)
        {
            var type = obj.GetType();
            if (!type.IsValueType) injected.AddOrUpdate(obj, null);
            var info = TypeInjectInfo.Get(type);
            foreach (var member in info.Members)
                if (TryResolveMember(member, type, obj, args, parent, out var value)) member.Setter(obj, value);
            foreach (var method in info.Methods)
            {
                var values = method.Params.Select(p => ResolveParameter(p, type, obj, args, parent)).ToArray();
                try { method.Method.Invoke(obj, values); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        private object ResolveParameter(InjectableInfo p, Type objectType, object instance, List<TypeValuePair> args, InjectContext parent) =>
            TryResolveMember(p, objectType, instance, args, parent, out var value) ? value : p.HasDefault ? p.DefaultValue : Default(p.MemberType);

        private bool TryResolveMember(InjectableInfo member, Type objectType, object instance, List<TypeValuePair> args, InjectContext parent, out object value)
        {
            if (member.Id == null)
            {
                for (int i = 0; i < args.Count; i++)
                {
                    if (!member.MemberType.IsAssignableFrom(args[i].Type)) continue;
                    value = args[i].Value;
                    args.RemoveAt(i);
                    return true;
                }
            }
            var ctx = new InjectContext(this, member.MemberType, member.Id, member.Optional)
            {
                ObjectType = objectType, ObjectInstance = instance, MemberName = member.Name, ParentContext = parent, SourceType = member.Source
            };
            return TryResolveCore(ctx, out value);
        }

        /// <summary>The MonoBehaviours under a GameObject, inactive ones included, children before their parents.</summary>
        internal static List<MonoBehaviour> InjectableMonoBehaviours(GameObject gameObject)
        {
            var result = new List<MonoBehaviour>();
            Collect(gameObject, result);
            return result;

            static void Collect(GameObject go, List<MonoBehaviour> into)
            {
                if (go == null) return;
                var t = go.transform;
                for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i).gameObject, into);
                foreach (var mb in go.GetComponents<MonoBehaviour>()) if (mb != null) into.Add(mb);
            }
        }

        // ---------------------------------------------------------------- helpers

        private static List<object> One(object value) => new List<object> { value };
        private static object Default(Type type) => type != null && type.IsValueType ? Activator.CreateInstance(type) : null;
        private static Type NotNull(Type type) => type ?? throw new ZenjectException("A null type was given to the container.");

        private static List<TypeValuePair> ToPairs(IEnumerable<object> args) =>
            args == null ? new List<TypeValuePair>() : args.Where(a => a != null).Select(a => new TypeValuePair(a.GetType(), a)).ToList();

        private static Type CollectionElement(Type type)
        {
            if (type.IsArray) return type.GetElementType();
            if (!type.IsGenericType) return null;
            var def = type.GetGenericTypeDefinition();
            return def == typeof(List<>) || def == typeof(IList<>) || def == typeof(IEnumerable<>) || def == typeof(ICollection<>) ||
                   def == typeof(IReadOnlyList<>) || def == typeof(IReadOnlyCollection<>) ? type.GetGenericArguments()[0] : null;
        }

        private static object MakeCollection(Type collectionType, Type element, List<object> items)
        {
            if (collectionType.IsArray)
            {
                var array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            foreach (var item in items) list.Add(item);
            return list;
        }

        private static string Describe(InjectContext ctx) =>
            Pretty(ctx.MemberType) + (ctx.Identifier != null ? $" (id '{ctx.Identifier}')" : "");

        internal static string Pretty(Type type) =>
            type == null ? "null" : !type.IsGenericType ? type.Name : type.Name.Split('`')[0] + "<" + string.Join(", ", type.GetGenericArguments().Select(Pretty)) + ">";
    }
}
