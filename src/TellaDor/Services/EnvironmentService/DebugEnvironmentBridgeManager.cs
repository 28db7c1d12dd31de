using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// All get-only properties here are never assigned, so IsReady stays false and the environment
    /// objects stay null. Initialize and SetGraphicVehicle ignore their arguments, and OnReady is
    /// never raised.
    /// </summary>
    public class DebugEnvironmentComponents : IEnvironmentComponents
    {
        public event Action OnReady;
        public bool IsReady { get; }
        public void Initialize(Transform transform)
        {
        }

        public DustCloudEnvironment DustCloudEnvironment { get; }
        public IDeformableSurfaceEnvironment DeformableSurfaceEnvironment { get; }
        public GameObject EnvEvents { get; }
        public void SetGraphicVehicle(GameObject vehicle)
        {
        }
    }
    

    public class DebugEnvironmentService : MonoService, IEnvironmentService
    {
        private Light sunLight;

        private bool _IsServiceReady;

        public override string ServiceName => "IEnvironmentService";

        public bool IsServiceReady
        {
            get { return _IsServiceReady; }
            private set { _IsServiceReady = value; }
        }

        public override event ServiceReady OnServiceReady;

        public override event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// These private setters are never called in this class, so the four current values keep
        /// their enum defaults.
        /// </summary>
        public EnvironmentParams.TDaytime CurrentDaytime { get; private set; }

        public EnvironmentParams.TWeather CurrentWeather { get; private set; }

        public EnvironmentParams.TIntensity CurrentIntensity { get; private set; }

        public EnvironmentParams.TIntensity CurrentIntensityWind { get; private set; }

        /// <summary>
        /// This is never assigned, so it is null, unlike GetTypesEnabled and GetModifiersEnabled,
        /// which return empty lists.
        /// </summary>
        public EnvironmentParams.TDirection CurrentDirectionWind { get; }

        public List<EnvironmentParams.TModifier> CurrentModifierEvents { get; }

        /// <summary>
        /// Returns null for every modifier type, so callers must null-check before use.
        /// </summary>
        public IModifierEnvironment GetModifierEnabled(EnvironmentParams.TModifiers modifiersType)
        {
            return null;
        }

        /// <summary>
        /// Each call allocates a new empty list, so a caller that edits it changes nothing in the
        /// service.
        /// </summary>
        public List<EnvironmentParams.TModifiers> GetTypesEnabled()
        {
            return new List<EnvironmentParams.TModifiers>();
        }

        public List<IModifierEnvironment> GetModifiersEnabled()
        {
            return new List<IModifierEnvironment>();
        }

        public int CurrentIntensityLists { get; set; }

        public List<IModifierEnvironment> ModifiersApplied { get; private set; }

        public event EnvironmentConfig OnEnvConfiguration;

        public event Daytime OnDaytime;

        public event Weather OnWeather;

        public event EnvModifier OnEnvModifier;

        public event Intensity OnIntensity;

        private EnvironmentConfiguration _currentEnvironmentConfig;

        /// <summary>
        /// This is null until InitializeInScene has run.
        /// </summary>
        public IEnvironmentConfiguration EnvironmentConfig => _currentEnvironmentConfig;

        public EnvironmentConditions Conditions { get; }

        /// <summary>
        /// The exerciseConfiguration argument is ignored. The ready flag is set before the event is
        /// raised, so handlers that read IsServiceReady see true.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            CreateEnvironmentPresets();
            _currentEnvironmentConfig = new EnvironmentConfiguration();

            IsServiceReady = true;
            if (OnServiceReady != null) OnServiceReady(this);
        }

        public void FinalizeInScene()
        {
        }

        public void OnExerciseEndInScene()
        {
        }

        /// <summary>
        /// Rebuilt as a new list on each InitializeInScene call.
        /// </summary>
        private List<DebugEnvironmentPreset> debugPresets;

        /// <summary>
        /// Four presets: one SUNNY at 0 and three RAINY at 0, 0.5 and 1.
        /// </summary>
        private void CreateEnvironmentPresets()
        {
            
            debugPresets = new List<DebugEnvironmentPreset>();
            debugPresets.Add(new DebugEnvironmentPreset(EnvironmentParams.TWeather.SUNNY, 0f));
            debugPresets.Add(new DebugEnvironmentPreset(EnvironmentParams.TWeather.RAINY, 0f));
            debugPresets.Add(new DebugEnvironmentPreset(EnvironmentParams.TWeather.RAINY, 0.5f));
            debugPresets.Add(new DebugEnvironmentPreset(EnvironmentParams.TWeather.RAINY, 1f));
            
        }

        /// <summary>
        /// From here on, the environment-changing methods have empty bodies and leave all state as
        /// it is.
        /// </summary>
        public void NextDaytime()
        {
        }

        public void NextWeather()
        {
        }

        public void SetModifier(EnvironmentParams.TDaytime daytime)
        {
        }

        public void SetModifier(EnvironmentParams.TWeather weather)
        {
        }

        public void OverrideModifier(EnvironmentParams.TWeather overrideWeather, EnvironmentParams.TIntensity overrideIntensity)
        {
        }

        public void SetModifier(EnvironmentParams.TModifier modifierEnvironment)
        {
        }

        public void SetModifier(EnvironmentParams.TModifier modifierEnvironment, bool toBeEnabled)
        {
        }

        public void SetModifier(IModifierEnvironment modifierEnvironment, EnvironmentParams.TIntensity intensity)
        {
        }

        public void UpIntensity()
        {
        }

        public void DownIntensity()
        {
        }

        public void SetIntensity(EnvironmentParams.TIntensity intensity)
        {
        }

        public void SetModifier(EnvironmentParams.TModifiers modifierEnvironment)
        {
        }

        public event ModifierChange OnModifierEnabled;

        public event ModifierChange OnModifierDisabled;

        public event ModifierValidate OnValidateFail;

        /// <summary>
        /// Returns CurrentIntensity, which is never set here, so the result is the enum's default
        /// value.
        /// </summary>
        public EnvironmentParams.TIntensity GetIntensity()
        {
            return CurrentIntensity;
        }

        /// <summary>
        /// Always false, whatever the current weather.
        /// </summary>
        public bool IsLowVisibility()
        {
            return false;
        }

        public void SetActiveBridgeManager(bool isOn)
        {
        }

        public event WindConfig OnWindConfiguration;

        public void SetWindIntensity(EnvironmentParams.TIntensity intensity)
        {
        }

        public void SetWindDirection(EnvironmentParams.TDirection direction)
        {
        }

        public void DownWindIntensity()
        {
        }

        public void UpWindIntensity()
        {
        }

        public void UpdatedQuality()
        {
        }

        public void UpdateQualityOut()
        {
        }
    }
}
