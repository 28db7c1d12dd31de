/*
 * Base for orchestrator plugins. Subclasses override Initialize and Dispose and call the base
 * versions. When their work ends they call Initialized or Error, and those helpers raise the
 * public events that listeners subscribe to.
 */
using TellaDor.HUD;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>
    /// Plugin base: raises the plugin events for its subclasses and gives them the configuration.
    /// </summary>
    public abstract class BaseOrchestratorPlugin : IOrchestratorPlugin
    {
        /// <summary>
        /// Filled by Zenject injection after construction, so it is not available inside a
        /// constructor.
        /// </summary>
        [Inject]
        protected IConfiguration globalConfiguration;

        /// <summary>
        /// Set by Initialize and null before it runs; subclasses update its text while they work.
        /// </summary>
        protected IHUDMessage progressMessage;

        public event OrchestratorPluginEvent OnPluginInitialized;
        public event OrchestratorPluginEvent OnPluginDisposed;
        public event OrchestratorPluginErrorEvent OnPluginError;

        public virtual void Initialize(IHUDMessage progressMessage)
        {
            this.progressMessage = progressMessage;
        }

        /// <summary>
        /// An override that skips this base call never raises OnPluginDisposed.
        /// </summary>
        public virtual void Dispose()
        {
            Disposed();
        }

        protected void Initialized()
        {
            OnPluginInitialized?.Invoke(this);
        }

        protected void Disposed()
        {
            OnPluginDisposed?.Invoke(this);
        }

        /// <summary>
        /// Passes only group, code and reason; the plugin itself is not included.
        /// </summary>
        protected void Error(int groupCode, int errorCode, string reason)
        {
            OnPluginError?.Invoke(groupCode, errorCode, reason);
        }

        /// <summary>
        /// Static wrapper so plugins, which are not Unity objects, can call
        /// UnityEngine.Object.FindObjectsOfType.
        /// </summary>
        protected static T[] FindObjectsOfType<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectsOfType<T>();
        }
    }
}
