/*
 * Brings up a scene's orchestrator plugins one at a time, in the order given by the injected
 * pluginConfiguration list of interface types, and tears them down in reverse. After injection it
 * waits for the scene context to finish resolving. Init then instantiates the FSM prefab, maps
 * each configured interface to a plugin, and starts a chain in which each plugin's initialized
 * event advances _currentPlugin and reports progress. When the chain ends, scene subscribers are
 * called and Ready and OnLoadComplete fire. Finalization decrements the same counter back to zero,
 * disposing each plugin, then clears state and runs the caller's callback. Errors go to the error
 * handler, the GUI and OnLoadFailed, and the chain does not advance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.HUD;
using UnityEngine;
using TellaDor.Services.Orchestrator.Plugins;
using Zenject;

namespace TellaDor.Services
{
    public class OrchestratorFromList : MonoBehaviour, IOrchestrator
    {
        /// <summary>
        /// OnDestroy uses this status to finalize only an orchestrator that is not already Closed.
        /// </summary>
        private enum Status
        {
            Closed,
            Initializing,
            Initialized
        }

        /// <summary>
        /// Used only at teardown, to drop the network connection.
        /// </summary>
        [Inject] private INetworkService netService;

        private IGUIService _guiService;
        private Exceptions.IErrorHandler _errorHandler;
        private List<IOrchestratorPlugin> _plugins;

        /// <summary>
        /// An ordered list of plugin interface types; it decides both which plugins run and in what
        /// order, and _currentPlugin indexes into it.
        /// </summary>
        [Inject(Id = "pluginConfiguration")] private List<Type> pluginConfiguration;

        private IServicesLoaderPlugin _servicesPlugin;

        private DiContainer _container;
        private SceneContext _sceneContext;

        private Dictionary<Type, IOrchestratorPlugin> pluginsMap = new Dictionary<Type, IOrchestratorPlugin>();
        /// <summary>
        /// One message object is passed to every plugin's Initialize. Its text is reported as
        /// progress after each plugin, and OnError overwrites it with the failure reason before
        /// showing it.
        /// </summary>
        private readonly IHUDMessage progressMessage = new InterludeMessageData(string.Empty);

        /// <summary>
        /// During start-up this is the index of the next plugin to start, and it equals the list
        /// count when all have started. Disposal counts it back down to zero.
        /// </summary>
        private int _currentPlugin = 0;

        private Status orchestratorStatus = Status.Closed;

        public event Action<IOrchestrator> Ready;
        public event LoadStart OnLoadStart;
        public event LoadProgress OnLoadProgress;
        public event LoadComplete OnLoadComplete;
        public event LoadFailed OnLoadFailed;

        private GameObject _orchestratorFsm;

        private void DisposeNet()
        {
            netService.Connection = null;
        }

        public bool OrchestratorReady { get; private set; }

        /// <summary>
        /// Zenject method injection; Init is deferred to PostResolve so it runs only after the
        /// whole scene container has been resolved.
        /// </summary>
        [Inject]
        private void Resolve(SceneContext sceneContext,
            IGUIService guiService,
            Exceptions.IErrorHandler errorHandler,
            List<IOrchestratorPlugin> plugins,
            IServicesLoaderPlugin servicesPlugin,
            DiContainer container)
        {
            _guiService = guiService;
            _errorHandler = errorHandler;
            _plugins = plugins;
            _servicesPlugin = servicesPlugin;
            _container = container;
            _sceneContext = sceneContext;
            _sceneContext.PostResolve += SceneContextOnPostResolve;
        }

        private void SceneContextOnPostResolve()
        {
            // Unsubscribing first means this handler starts Init only once.
            _sceneContext.PostResolve -= SceneContextOnPostResolve;
            Init();
        }


        private readonly List<IInitializeInScene> initializeInSceneList = new List<IInitializeInScene>();
        private readonly List<IFinalizeInExercise> finalizeInExerciseList = new List<IFinalizeInExercise>();
        private readonly List<IFinalizeInScene> finalizeInSceneList = new List<IFinalizeInScene>();

        public void Init()
        {
            orchestratorStatus = Status.Initializing;
            if (OnLoadStart != null) OnLoadStart();
            CreateAndInjectOrchestratorFsm();

            PluginsToMap();
            InitializeNextPlugin();
        }

        private void CreateAndInjectOrchestratorFsm()
        {
            // An FSM left from an earlier Init is reused rather than instantiated twice.
            if (_orchestratorFsm != null) return;
            string resourcesFsm = "OrchestratorFsm";
            Debug.Log("Instantiating Orchestrator FSM [" + resourcesFsm + "]");
            // Loaded from Resources by name and instantiated through the container so its
            // components are injected; it is parented to this object. FsmInjector then injects the
            // FSM's actions.
            _orchestratorFsm = _container.InstantiatePrefabResource(resourcesFsm, transform);
            _orchestratorFsm.GetComponent<FsmInjector>().InjectFsmActions();
        }

        private void PluginsToMap()
        {
            foreach (var orchestratorPlugin in _plugins)
            {
                var orchestratorInterfaces = orchestratorPlugin.GetType().GetInterfaces().ToList();
                foreach (var pluginInterface in orchestratorInterfaces)
                {
                    // A plugin is mapped under every configured interface it implements, so one
                    // plugin can fill several entries.
                    if (!pluginConfiguration.Contains(pluginInterface)) continue;
                    // When several plugins implement the same interface, the first one in _plugins
                    // wins and the later ones are ignored.
                    if (pluginsMap.ContainsKey(pluginInterface)) continue;
                    Debug.Log("Map [" + pluginInterface + "] -> [" + orchestratorPlugin + "]");
                    pluginsMap.Add(pluginInterface, orchestratorPlugin);
                }
            }
        }

        private void InitializeNextPlugin()
        {
            // The post-increment reads the current index and advances it. With three configured
            // types, the first call reads index 0 and leaves _currentPlugin at 1.
            var pluginFound = pluginsMap.TryGetValue(pluginConfiguration[_currentPlugin++], out IOrchestratorPlugin plugin);
            if (pluginFound)
            {
                plugin.OnPluginInitialized += OnPluginInitialized;
                plugin.OnPluginError += OnError;
                plugin.Initialize(progressMessage);
            }
            else
            {
                // The index was already incremented, so 1 is subtracted to name the type that was
                // missing.
                var reason = string.Format("Plugin [{0}] not found", pluginConfiguration[_currentPlugin - 1]);
                OnError(43, 1, reason);
            }
        }


        #region Initialize

        private void OnPluginInitialized(IOrchestratorPlugin plugin)
        {
            // The handlers are removed so that a later event from this plugin cannot advance the
            // chain a second time.
            plugin.OnPluginInitialized -= OnPluginInitialized;
            plugin.OnPluginError -= OnError;
            // The fraction counts finished plugins; with four configured, it reports 0.5 after the
            // second one and 1.0 after the last.
            LoadProgress(progressMessage.message, (float)_currentPlugin / pluginConfiguration.Count);
            if (_currentPlugin < pluginConfiguration.Count) InitializeNextPlugin();
            else OnServicesInitialized();
        }

        private void OnServicesInitialized()
        {
            // Scene subscribers run before OrchestratorReady is set and before Ready and
            // OnLoadComplete fire.
            InitializeInSceneCallback();
            OrchestratorReady = true;
            orchestratorStatus = Status.Initialized;

            if (Ready != null) Ready(this);
            if (OnLoadComplete != null) OnLoadComplete();
        }

        /// <summary>
        /// Shared by both missing-plugin cases and plugin error events; it reports the error but
        /// does not advance or undo either chain.
        /// </summary>
        private void OnError(int groupCode, int errorCode, string reason)
        {
            Debug.LogError(string.Format("{0} {1}", GetType(), reason));
            _errorHandler.RaiseError(groupCode, errorCode, reason);
            progressMessage.message = reason;
            _guiService.ShowMessage(progressMessage);
            if (OnLoadFailed != null) OnLoadFailed(groupCode, errorCode, reason);
        }

        private void LoadProgress(string info, float percentage)
        {
            if (ObjectUtil.IsNotNull(OnLoadProgress)) OnLoadProgress(info, percentage);
        }

        #endregion

        #region Finalize

        /// <summary>
        /// The services plugin finalizes first, then the exercise subscribers are called.
        /// </summary>
        public void InvokeEndExercise()
        {
            _servicesPlugin.FinalizeInExercise();
            FinalizeInExerciseCallback();
        }

        private Action onFinalizedCallback;

        /// <summary>
        /// Scene subscribers run first, then the services plugin, then the plugins are disposed in
        /// reverse order. The callback is stored because disposal finishes later, through plugin
        /// events.
        /// </summary>
        public void InvokeFinalizeInScene(Action onFinalized)
        {
            onFinalizedCallback = onFinalized;
            FinalizeInSceneCallback();
            _servicesPlugin.FinalizeInScene();
            DisposeNextPlugin();
        }

        private void DisposeNextPlugin()
        {
            // The pre-decrement starts from the count left by start-up. With three plugins, the
            // first call disposes index 2, and the chain ends after index 0.
            var pluginFound = pluginsMap.TryGetValue(pluginConfiguration[--_currentPlugin], out IOrchestratorPlugin plugin);
            if (pluginFound)
            {
                plugin.OnPluginDisposed += OnPluginFinalized;
                plugin.OnPluginError += OnError;
                plugin.Dispose();
                // Forces a full garbage collection after each plugin's Dispose call.
                GC.Collect();
            }
            else
            {
                var reason = string.Format("Plugin [{0}] not found", pluginConfiguration[_currentPlugin]);
                OnError(43, 1, reason);
            }
        }

        private void OnPluginFinalized(IOrchestratorPlugin plugin)
        {
            plugin.OnPluginDisposed -= OnPluginFinalized;
            plugin.OnPluginError -= OnError;
            // When _currentPlugin reaches 0, every configured plugin has been disposed.
            if (_currentPlugin > 0) DisposeNextPlugin();
            else OnPluginsDisposed();
        }

        private void OnPluginsDisposed()
        {
            DestroyOrchestrator();
            // The callback is null when finalization comes from OnDestroy.
            if (ObjectUtil.IsNotNull(onFinalizedCallback)) onFinalizedCallback();
            // Clearing it means the callback runs only once.
            onFinalizedCallback = null;
            GC.Collect();
        }

        #endregion

        public void InvokeReboot()
        {
            StartCoroutine(DoReboot());
        }

        /// <summary>
        /// Reboots the mapped plugins that implement IRebootable, ordered by a comparer built from
        /// pluginConfiguration. Each Reboot() result is yielded in turn, so Unity can wait on it
        /// before moving to the next.
        /// </summary>
        private System.Collections.IEnumerator DoReboot()
        {
            IEnumerable<IRebootable> rebooteablePlugins = pluginsMap
                .Where(element => pluginConfiguration.Contains(element.Key))
                .Where(element => element.Value is IRebootable)
                .OrderBy(element => element.Key, new ComparerBySortedArray<Type>(pluginConfiguration))
                .Select(element => element.Value as IRebootable);
            foreach (var rebooteablePlugin in rebooteablePlugins)
            {
                yield return rebooteablePlugin.Reboot();
            }
        }

        /// <summary>
        /// Setting the status to Closed keeps OnDestroy from finalizing a second time.
        /// </summary>
        private void DestroyOrchestrator()
        {
            DisposeNet();
            Debug.Log(string.Format("{0} Dispose Scene Orchestrator [{1}]", GetType(), GetHashCode()));
            pluginsMap.Clear();
            pluginsMap = null;
            _plugins.Clear();
            _plugins = null;
            orchestratorStatus = Status.Closed;
        }

        #region IOrchestrator

        private void OnDestroy()
        {
            //La lógica de Finalizar/Desinicializar el laboratorio no debe estar siempre en el orquestrador pero a esta escena esta muy ligada el reboot de laboratorio
            if (orchestratorStatus != Status.Closed)
            {
                InvokeEndExercise();
                InvokeFinalizeInScene(null);
            }
        }

        /// <summary>
        /// Subscribers are called in subscription order, once, when all plugins have been
        /// initialized; subscribing after that point does not trigger a call.
        /// </summary>
        public void SubscribeInitializeInScene(IInitializeInScene initializeInScene)
        {
            initializeInSceneList.Add(initializeInScene);
        }

        public void SubscribeFinalizeInExercise(IFinalizeInExercise finalizeInExercise)
        {
            finalizeInExerciseList.Add(finalizeInExercise);
        }

        public void SubscribeFinalizeInScene(IFinalizeInScene finalizeInScene)
        {
            finalizeInSceneList.Add(finalizeInScene);
        }

        private void InitializeInSceneCallback()
        {
            foreach (var element in initializeInSceneList)
            {
                element.InitializeInScene();
            }
        }

        private void FinalizeInExerciseCallback()
        {
            foreach (var element in finalizeInExerciseList)
            {
                element.FinalizeInExercise();
            }
        }

        private void FinalizeInSceneCallback()
        {
            foreach (var element in finalizeInSceneList)
            {
                element.FinalizeInScene();
            }
        }

        #endregion
    }
}
