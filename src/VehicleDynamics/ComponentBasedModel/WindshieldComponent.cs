/*
 * Chooses and drives the glass effect on the main vehicle's windshield according to the shader its
 * mesh materials use. Injection stores the environment and vehicle services and waits for each to
 * become ready. Environment readiness hooks the weather and intensity events, and vehicle
 * readiness hooks ceiling changes from the perception controller, which turn rain on the glass off
 * under a ceiling. InitWithDependencies scans the vehicle's skinned mesh materials, picks one of
 * three glass helpers from the detected shader type and applies the current weather. Detection
 * results are static and shared until Shutdown clears the static flag.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Assertions;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Vehicles;
using Zenject;

namespace VehicleDynamics.ComponentBasedModel
{
    public class WindshieldComponent : BaseVehicleComponent, IWindshield
    {
        #region shader Intances
        public enum ShaderType
        {
            JALTALOR,
            AMP,
            Windshield3
        }

        public static bool EnabledAmplify { get; private set; }

        /// <summary>
        /// Static, so every windshield shares the shader type from the first scan that found a
        /// match.
        /// </summary>
        public static ShaderType ShaderImpl { get; private set; }
        #endregion

        #region fields
        public WindshieldConfig _windshieldConfig;
        /// <summary>
        /// Shader name patterns, tried in this order: JALTALOR glass, then generic glass, then
        /// windshield.
        /// </summary>
        private const string RegularExpression = "CustomShaders/Vehicles/JALTALORGlass";
        private const string RegularExpressionAmp = "CustomShaders/Vehicles/Glass";
        private const string RegularExpressionRainyGlass = "CustomShaders/Vehicles/Windshield";
        private IEnvironmentService _environmentService;
        private IVehicleService _vehicleService;
        private GlassHelper _glassHelper;
        private EnvironmentSetting _setting;
        private Perception.IVehiclePerceptionController _vehiclePerceptionController;
        private SkinnedMeshRenderer _vehicleSkinnedMesh;
        /// <summary>
        /// Static and shared along with ShaderImpl: once a match sets it, later calls to
        /// GetGlassMaterial skip the scan until Shutdown resets it.
        /// </summary>
        private static bool _materialInitialized;
        /// <summary>
        /// Instance flag that makes InitWithDependencies do its work only once per component.
        /// </summary>
        private bool _initialized = false;
        private GameObject _model;
        private IContainer _container;
        #endregion

        public GlassHelper GlassHelper => _glassHelper;
        public WindshieldConfig WindshieldConfig => _windshieldConfig;

        #region methods injection
        [Inject]
        void Resolve(IEnvironmentService environmentService, IVehicleService vehicleService, IConfiguration configuration)
        {
            _environmentService = environmentService;
            _vehicleService = vehicleService;
            _setting = configuration.GetSetting<EnvironmentSetting>();

            // Either service may already be ready at injection time, so readiness is handled
            // immediately in that case rather than only through the event.
            if (_environmentService.IsServiceReady)
                OnEnvironmentServiceReady(null);
            else
                _environmentService.OnServiceReady += OnEnvironmentServiceReady;

            if (_vehicleService.IsServiceReady)
                OnVehicleServiceReady(null);
            else
                _vehicleService.OnServiceReady += OnVehicleServiceReady;
        }

        private void OnVehicleServiceReady(IService service)
        {
            // Without a perception controller, ceiling changes never arrive and RainFallAllowed
            // keeps whatever value the helper sets.
            if (_vehicleService.MainVehicle.PerceptionController == null)
                return; //Not implementation each mode
            _vehiclePerceptionController = _vehicleService.MainVehicle.PerceptionController;
            _vehiclePerceptionController.OnCeilingChanged += OnCeilingChanged;
        }

        private void OnCeilingChanged(bool hasCeiling)
        {
            // A ceiling stops rain on the glass, and the current weather is reapplied so the
            // change takes effect at once.
            _glassHelper.RainFallAllowed = !hasCeiling;
            OnWeather(_environmentService.EnvironmentConfig.CurrentWeather);
        }

        private void OnEnvironmentServiceReady(IService service)
        {
            _environmentService.OnWeather += OnWeather;
            _environmentService.OnIntensity += OnIntensity;
            // Applies the current weather right away. Before the helper exists this call does
            // nothing, and InitWithDependencies applies the weather later.
            OnWeather(_environmentService.EnvironmentConfig.CurrentWeather);
        }

        public override void Shutdown()
        {
            // Resetting the static flag makes the next component rescan its materials; ShaderImpl
            // keeps its last value.
            _materialInitialized = false;
            _environmentService.OnWeather -= OnWeather;
            _environmentService.OnIntensity -= OnIntensity;
            GlassHelper.DisabledOnWeather();
            _glassHelper = null;
        }
        #endregion

        #region Component Lifecycle
        public override void InjectDependencies(IContainer container)
        {
            _container = container;
        }
        
        public override void InitWithDependencies()
        {
            if (_initialized)
                return;

            // Takes the mesh of the main vehicle from the vehicle service rather than from the
            // stored container.
            _vehicleSkinnedMesh = _vehicleService.MainVehicle.GetComponentInVehicle<VehicleMeshDescriptor>()
                .mainSkinnedMesh;
            // Called for its effect on ShaderImpl; the return value is ignored.
            GetGlassMaterial(_vehicleSkinnedMesh); //Save shader type to instatiate gatherHelper
            Assert.IsNotNull(_vehicleSkinnedMesh);
            // When no material matches, ShaderImpl keeps its previous value, which is JALTALOR by
            // default.
            switch (ShaderImpl)
            {
               case ShaderType.JALTALOR:
                    _glassHelper = new JALTALORGlassHelper(_environmentService, gameObject, _vehicleSkinnedMesh, _setting);
                    break;
                case ShaderType.AMP:
                    _glassHelper = new CustomGlassHelper(_environmentService, gameObject, _vehicleSkinnedMesh, _setting);
                    break;
                case ShaderType.Windshield3:
                    _glassHelper = new WindshieldHelper(_environmentService, _vehicleSkinnedMesh, _setting, WindshieldConfig);
                    break;
            }

            // If the environment is not ready yet, the weather arrives through
            // OnEnvironmentServiceReady instead.
            if (_environmentService.IsServiceReady)
                OnWeather(_environmentService.EnvironmentConfig.CurrentWeather);

            _initialized = true;

        }

        public override void OnUpdate()
        {
        }
        #endregion

        #region methods
        public void SetInteriorGlassState(GLASS_STATE glassState)
        {
            GlassHelper.SetInteriorGlassState(glassState);
        }

        #region events
        /// <summary>
        /// Every weather and intensity change goes to the helper once it exists; the current
        /// weather is applied when the helper is created.
        /// </summary>
        private void OnWeather(EnvironmentParams .TWeather weather)
        {
           _glassHelper?.OnWeather(weather);
        }

        private void OnIntensity(EnvironmentParams.TIntensity value)
        {
            // An intensity change reapplies the whole current weather rather than passing the new
            // intensity value to the helper.
            _glassHelper?.OnWeather(_environmentService.EnvironmentConfig.CurrentWeather);
        }
        #endregion
        #endregion

        #region static methods
        /// <summary>
        /// Return stats initilized material
        /// </summary>
        /// <param name="meshRenderer"></param>
        /// <returns></returns>
        public static bool GetGlassMaterial(SkinnedMeshRenderer meshRenderer)
        {
            // Returns early after any earlier successful scan, even one for a different renderer,
            // so later vehicles reuse the first result.
            if (_materialInitialized)
                return _materialInitialized;
            try
            {
                // The patterns are unanchored, so any shader name containing the text matches, and
                // the JALTALOR pattern is tested before the more general Glass pattern. The first
                // material that matches wins.
                var regexEco = new Regex(RegularExpression,
                    RegexOptions.Singleline | RegexOptions.IgnoreCase);
                var regexAmp = new Regex(RegularExpressionAmp,
                    RegexOptions.Singleline | RegexOptions.IgnoreCase);
                var regexRainyGlass = new Regex(RegularExpressionRainyGlass,
                    RegexOptions.Singleline | RegexOptions.IgnoreCase);
                Match match;
                foreach (var sharedMaterial in meshRenderer.sharedMaterials)
                {
                    // Null material slots are logged and skipped rather than ending the scan.
                    if (ObjectUtil.IsNull(sharedMaterial))
                    {
                        Debug.LogError("Hay materiales nulos en "+ meshRenderer.name);
                        continue;
                    }
                    // Each material is tested against all three patterns before moving to the next
                    // one. For example, a generic Glass shader in slot 0 wins over a JALTALOR
                    // shader in slot 1.
                    match = regexEco.Match(sharedMaterial.shader.name);
                    if (match.Success)
                    {
                        _materialInitialized = true;
                        ShaderImpl = ShaderType.JALTALOR;
                        return _materialInitialized;
                    }
                    match = regexAmp.Match(sharedMaterial.shader.name);
                    if (match.Success)
                    {
                        _materialInitialized = true;
                        ShaderImpl = ShaderType.AMP;
                        return _materialInitialized;
                    }
                    match = regexRainyGlass.Match(sharedMaterial.shader.name);
                    if (match.Success)
                    {
                        _materialInitialized = true;
                        ShaderImpl = ShaderType.Windshield3;
                        return _materialInitialized;
                    }
                }
                // Returns false when no material matches, leaving ShaderImpl unchanged.
                return _materialInitialized;
            }
            catch (Exception e)
            {
                Debug.LogException(e, meshRenderer);
                // Rethrows after logging with the renderer as context, so the caller still sees
                // the failure.
                throw;
            }
        }
        #endregion
    }
}
