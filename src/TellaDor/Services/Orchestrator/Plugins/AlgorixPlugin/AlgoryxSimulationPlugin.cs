/*
 * Sets up the AGX physics simulation for the orchestrator. Initialize reads configuration and can
 * stop early when the plugin is turned off. Otherwise it applies the Unity time-step settings,
 * reuses or creates the Simulation object, and licenses it with the key from the fleet service. It
 * then creates hidden script-asset and collision-group managers, and turns off auto-stepping
 * outside simulation mode. Zenject must call Construct before Initialize, and Dispose destroys
 * what Initialize created.
 */
using AGXUnity;
using System;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin
{
    /// <summary>
    /// The orchestrator sees this plugin through IOrchestratorPlugin, while IAlgorixEnablerPlugin
    /// gives other code the IsEnabled flag and the Simulation.
    /// </summary>
    public class AlgoryxSimulationPlugin : IOrchestratorPlugin, IAlgorixEnablerPlugin
    {
        /// <summary>
        /// This is true only once Initialize has got past the enabled check, and it stays true
        /// after Dispose because AGXSimulation is never reset.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return AGXSimulation != null;
            }
        }

        public AGXUnity.Simulation AGXSimulation { get; private set; }

        public event OrchestratorPluginEvent OnPluginInitialized;

        public event OrchestratorPluginEvent OnPluginDisposed;

        public event OrchestratorPluginErrorEvent OnPluginError;

        /// <summary>
        /// Zenject fills these three fields in Construct, while Initialize creates the two manager
        /// fields.
        /// </summary>
        private IConfiguration _configuration;
        private ScriptAssetManager _scriptAssetManager;
        private CollisionGroupsManager _collisionGroupManager;
        private ISimulatorModes _simulatorMode;
        private ISimFleetService _simfleet;

        #region Set up and Initialize

        [Inject]
        void Construct(IConfiguration configuration, ISimulatorModes simulatorModes, ISimFleetService simFleet)
        {
            _configuration = configuration;
            _simulatorMode = simulatorModes;
            _simfleet = simFleet;
        }

        public void Initialize(IHUDMessage progressMessage)
        {
            progressMessage.message = "Initializing Algoryx plugin";
            // Only an explicit false turns the plugin off. A missing key counts as enabled, so no
            // Simulation is made and IsEnabled stays false, but initialization is still reported.
            if (_configuration.TryGetValue("Algorix_Enabled", out bool isAlgoryxEnabled)
                && !isAlgoryxEnabled)
            {
                OnPluginInitialized?.Invoke(this);
                return;
            }

            // Unity's physics step and frame-time cap change only when their keys are present;
            // otherwise the project defaults stay.
            if(_configuration.TryGetValue("Configuration_FixedTimeStep", out float fixedTimeStep))
            {
                Time.fixedDeltaTime = fixedTimeStep;
            }

            if (_configuration.TryGetValue("Configuration_MaximumAllowedTimeStep", out float maxTimeStep))
            {
                Time.maximumDeltaTime = maxTimeStep;
            }

            // An existing Simulation in the scene is reused; otherwise one is instantiated from
            // the prefab in Resources.
            AGXSimulation = UniqueGameObject<Simulation>.HasInstance ? UniqueGameObject<Simulation>.Instance :
                UnityEngine.Object.Instantiate(Resources.Load<Simulation>("AGXUnity.Simulation"));

            // Find AGXLicense Manager Component
            var AGXLicenseManager = AGXSimulation.GetComponent<AGXLicenseManager>();
            // Initialize it with AGXLicense. Requires Zenject first
            AGXLicenseManager.Initialize(_simfleet.AGXLicense);

            // This runs after Initialize so the check uses the license from the fleet service.
            AGXLicenseManager.CheckLicense();

            //## ScriptAssetManager
            var fullName = typeof(ScriptAssetManager).Namespace == null ? "" : typeof(ScriptAssetManager).Namespace + ".";
            // Builds a namespace-qualified object name, or the bare type name if the type has no
            // namespace.
            fullName += typeof(ScriptAssetManager).Name;
            _scriptAssetManager = new GameObject(fullName).AddComponent<ScriptAssetManager>();
            // The hide flag is set on the transform, so the object does not appear in the scene
            // hierarchy.
            _scriptAssetManager.transform.hideFlags = HideFlags.HideInHierarchy;

            //## CollisionGroupsManager
            fullName = typeof(CollisionGroupsManager).Namespace == null ? "" : typeof(CollisionGroupsManager).Namespace + ".";
            fullName += typeof(CollisionGroupsManager).Name;
            _collisionGroupManager = new GameObject(fullName).AddComponent<CollisionGroupsManager>();
            _collisionGroupManager.transform.hideFlags = HideFlags.HideInHierarchy;

            if (!_simulatorMode.IsSimulationMode())
            {
                // It is important to disable the agx simulation when starting in setup mode
                Simulation simulation = AGXSimulation.GetInitialized<Simulation>();
                simulation.AutoSteppingMode = Simulation.AutoSteppingModes.Disabled;
                simulation.ShowGuiOnError = false;
            }
            OnPluginInitialized?.Invoke(this);
        }

        #endregion

        public void Dispose()
        {
            // This destroys the Simulation's whole GameObject, but only the manager components.
            if (AGXSimulation != null) UnityEngine.Object.Destroy(AGXSimulation.gameObject);
            if (_scriptAssetManager != null) UnityEngine.Object.Destroy(_scriptAssetManager);
            if (_collisionGroupManager != null) UnityEngine.Object.Destroy(_collisionGroupManager);
            OnPluginDisposed?.Invoke(this);
        }
    }
}
