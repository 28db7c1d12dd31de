/*
 * Abstract base for objects that connect the environment service to scene content. It keeps the
 * injected configuration, and Initialize stores the override parameters and the parent transform.
 * Apply(params) splits into a daytime call followed by a weather-and-intensity call. Both of those
 * are empty virtual hooks for subclasses. Subclasses call SendBridgeReady to set IsBridgeReady and
 * notify listeners.
 */
using System;
using TellaDor.Configuration;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    public abstract class EnvironmentBridgeManager : IEnvironmentBridgeManager
    {
        protected IConfiguration _configuration;
        protected readonly string LogTag = "EnvironmentService";

        protected EnvironmentConfigurationParams _environmentConfigurationOverride;
        protected Transform _transformParent;

        /// <summary>
        /// Zenject passes IConfiguration through this constructor.
        /// </summary>
        [Inject]
        public EnvironmentBridgeManager(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public event Action OnBridgeReady;

        /// <summary>
        /// Only SendBridgeReady sets this in the shown code, and nothing here resets it.
        /// </summary>
        public bool IsBridgeReady { get; internal set; }

        /// <summary>
        /// The flag is set before the event fires, so a handler that reads IsBridgeReady already
        /// sees true.
        /// </summary>
        protected void SendBridgeReady()
        {
            IsBridgeReady = true;
            OnBridgeReady?.Invoke();
        }

        protected Transform TransformParent => _transformParent;

        protected abstract void OnSceneryServiceReady(IService service);

        /// <summary>
        /// Overrides should call this base method, or the protected fields stay unset for the Apply
        /// logic in subclasses.
        /// </summary>
        public virtual void Initialize(EnvironmentConfigurationParams environmentConfigurationOverride, Transform transform)
        {
            _environmentConfigurationOverride = environmentConfigurationOverride;
            _transformParent = transform;
        }
        
        /// <summary>
        /// Daytime is applied before weather. A null argument throws when its members are read.
        /// </summary>
        public void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            Apply(environmentConfigurationOverride.CurrentDaytime);
            Apply(environmentConfigurationOverride.CurrentWeather, environmentConfigurationOverride.CurrentIntensity);
        }

        public virtual void Apply(EnvironmentParams.TDaytime daytime)
        {
        }

        public virtual void Apply(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
        }

        public virtual void SetActive(bool isOn)
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
