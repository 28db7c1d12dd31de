// Stand-in for Zenject's contexts and kernel: ProjectContext, SceneContext and the MonoBehaviour that ticks (own code, not Zenject's).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Zenject
{
    public abstract class Context : MonoBehaviour
    {
        /// <summary>
        /// Only MonoInstallers are listed here. Zenject's contexts also take ScriptableObject
        /// installers and installer prefabs.
        /// </summary>
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        /// <summary>
        /// This is the only lifecycle event in this stub. Zenject's contexts also raise PreInstall,
        /// PostInstall and PreResolve.
        /// </summary>
        public event Action PostResolve;

        public abstract DiContainer Container { get; }

        /// <summary>
        /// The lifecycle both contexts share: bind the context, ZenjectSceneLoader and extra bindings; each installer
        /// injected then installed; the late extra bindings; inject the context's MonoBehaviours; bound instances and
        /// NonLazy bindings; kernel built; PostResolve; IInitializable.Initialize in binding order.
        /// </summary>
        protected void RunLifecycle(DiContainer container, Action<DiContainer> extraBindings, Action<DiContainer> lateBindings = null)
        {
            container.Bind(typeof(Context), GetType()).FromInstance(this);
            container.Bind<ZenjectSceneLoader>().AsSingle();
            extraBindings?.Invoke(container);
            foreach (var installer in Installers) Install(container, installer);
            lateBindings?.Invoke(container);

            foreach (var mb in InjectableObjects())
                if (!(mb is Context) && !(mb is MonoKernel)) container.QueueForInject(mb);
            container.ResolveRoots();
            var kernel = gameObject.AddComponent<MonoKernel>();
            kernel.Setup(container);
            PostResolve?.Invoke();
            kernel.Initialize();
        }

        private static void Install(DiContainer container, IInstaller installer)
        {
            if (installer == null) throw new ZenjectException("A context has a null installer in its list.");
            container.Inject(installer);
            installer.InstallBindings();
        }

        protected abstract IEnumerable<MonoBehaviour> InjectableObjects();
    }

    public class ProjectContext : Context
    {
        public const string ProjectContextResourcePath = "ProjectContext";
        private static ProjectContext instance;
        private DiContainer container;

        public override DiContainer Container => container;

        /// <summary>Made on first access from the prefab registered under Resources "ProjectContext" (or an empty one), kept across scenes.</summary>
        public static ProjectContext Instance
        {
            get
            {
                if (instance == null) Create();
                return instance;
            }
        }

        private static void Create()
        {
            var prefab = Resources.Load<GameObject>(ProjectContextResourcePath);
            GameObject go;
            bool activate = true;
            if (prefab == null)
            {
                go = new GameObject("ProjectContext");
                go.SetActive(false);
                instance = go.AddComponent<ProjectContext>();
            }
            else
            {
                activate = prefab.activeSelf;
                prefab.SetActive(false);
                try { go = Object.Instantiate(prefab); }
                finally { prefab.SetActive(activate); }
                go.name = "ProjectContext";
                instance = go.GetComponent<ProjectContext>();
                if (instance == null) throw new ZenjectException("The prefab at resource 'ProjectContext' has no ProjectContext component.");
            }
            DontDestroyOnLoad(go);
            try
            {
                instance.container = new DiContainer { DefaultParent = go.transform };
                instance.RunLifecycle(instance.container, null);
            }
            catch
            {
                instance = null;
                DestroyImmediate(go);
                throw;
            }
            if (activate) go.SetActive(true);
        }

        protected override IEnumerable<MonoBehaviour> InjectableObjects() => DiContainer.InjectableMonoBehaviours(gameObject);
    }

    public class SceneContext : Context
    {
        /// <summary>Installs run by the next SceneContext (ZenjectSceneLoader's extra bindings), then cleared.</summary>
        public static Action<DiContainer> ExtraBindingsInstallMethod;
        /// <summary>Installs run by the next SceneContext after its installers, then cleared.</summary>
        public static Action<DiContainer> ExtraBindingsLateInstallMethod;
        internal static DiContainer NextParentContainer;

        public bool autoRun = true;
        private DiContainer container;

        public override DiContainer Container => container;

        private void Awake()
        {
            if (autoRun) Run();
        }

        /// <summary>
        /// Builds the scene container as a child of the project container and runs the lifecycle (see Context.RunLifecycle),
        /// injecting the MonoBehaviours of the active scene's root GameObjects.
        /// </summary>
        public void Run()
        {
            if (container != null) throw new ZenjectException("SceneContext.Run was called twice.");
            var parent = NextParentContainer ?? ProjectContext.Instance.Container;
            var extra = ExtraBindingsInstallMethod;
            var late = ExtraBindingsLateInstallMethod;
            NextParentContainer = null;
            ExtraBindingsInstallMethod = null;
            ExtraBindingsLateInstallMethod = null;
            container = new DiContainer(parent);
            RunLifecycle(container, extra, late);
        }

        protected override IEnumerable<MonoBehaviour> InjectableObjects() =>
            SceneManager.GetActiveScene().GetRootGameObjects()
                .Where(root => root.GetComponent<ProjectContext>() == null)
                .SelectMany(DiContainer.InjectableMonoBehaviours)
                .ToList();
    }

    /// <summary>Added to a context's GameObject: Initialize once, then Tick / FixedTick / LateTick each frame, Dispose (reverse order) on destroy.</summary>
    public class MonoKernel : MonoBehaviour
    {
        private List<IInitializable> initializables = new List<IInitializable>();
        private List<ITickable> tickables = new List<ITickable>();
        private List<IFixedTickable> fixedTickables = new List<IFixedTickable>();
        private List<ILateTickable> lateTickables = new List<ILateTickable>();
        private List<IDisposable> disposables = new List<IDisposable>();
        private bool initialized, disposed;

        internal void Setup(DiContainer container)
        {
            initializables = Local<IInitializable>(container);
            tickables = Local<ITickable>(container);
            fixedTickables = Local<IFixedTickable>(container);
            lateTickables = Local<ILateTickable>(container);
            disposables = Local<IDisposable>(container);
        }

        private static List<T> Local<T>(DiContainer container) =>
            (List<T>)container.Resolve(new InjectContext(container, typeof(List<T>)) { SourceType = InjectSources.Local, ObjectType = typeof(MonoKernel) });

        internal void Initialize()
        {
            foreach (var initializable in initializables)
            {
                try { initializable.Initialize(); }
                catch (Exception e) { throw new ZenjectException($"Error while initializing IInitializable '{initializable.GetType().Name}': {e.Message}", e); }
            }
            initialized = true;
        }

        private void Update()
        {
            if (initialized) foreach (var t in tickables.ToArray()) t.Tick();
        }

        private void FixedUpdate()
        {
            if (initialized) foreach (var t in fixedTickables.ToArray()) t.FixedTick();
        }

        private void LateUpdate()
        {
            if (initialized) foreach (var t in lateTickables.ToArray()) t.LateTick();
        }

        private void OnDestroy()
        {
            if (disposed) return;
            disposed = true;
            for (int i = disposables.Count - 1; i >= 0; i--) disposables[i].Dispose();
        }
    }
}
