/*
 * Connects the simulator's environment settings to the Enviro sky system, choosing its lightweight
 * or HD instance from a quality setting. The constructor reads that setting, creates the weather
 * and ceiling helpers and subscribes to camera readiness and load completion. Initialize selects
 * the instance, recreates the helpers and starts EnviroSkyReady. That coroutine waits for weather
 * prefabs, then parents the sky, registers the colliders where particles are suppressed and
 * signals that the bridge is ready. Once the vehicle service is ready, a per-frame loop moves the
 * VFX ahead of the vehicle. Apply turns a weather and intensity pair into a preset lookup in
 * EnviroSkySetting.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.tellador.CommonTools.Utils;
using EdyCommonTools;
using Perception;
using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using Zenject;
using VehicleDynamics;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class EnviroSkyManager : EnvironmentBridgeManager
    {
        private ICoroutineService _coroutineService;
        private IVehicleService _vehicleService;
        private IAWSCameraService _cameraService;
        private ISimulatorModes _simulatorModes;
        private ICameraPerceptionController _cameraPerceptionController;
        private IOrchestrator _orchestrator;

        private EnviroSkyMgr _enviroSkyMgr;
        private EnviroSkyModifierManager _enviroSkyModifierManager;
        private EnviroSkyCeilingManager _enviroSkyCeilingManager;
        private EnviroSkySetting _enviroSkySetting;

        private DaytimeModifier _modifierEnvironment;
        public const string NoParticleZoneTag = "NO_WEATHER_PARTICLE_ZONE";
        /// <summary>
        /// Loop condition of UpdatePositionWithSpeed; Dispose clears it so the running loop exits
        /// at its next check.
        /// </summary>
        private bool doUpdatePosition = false;
        /// <summary>
        /// Number of colliders written by the previous AddNoWeatherParticles call, used as the
        /// first trigger slot of the next batch.
        /// </summary>
        private int _colliderSize = 0;
        /// <summary>
        /// Static and set in SetParent; UpdatePositionWithSpeed moves it every frame.
        /// </summary>
        private static Transform _vfxTransform = null;
        /// <summary>
        /// Start lifetime of the current preset's first particle system. It stays 0 until
        /// GetParticles finds one, so the VFX then sits at zero distance ahead.
        /// </summary>
        private float _particleLifetime = 0;
        /// <summary>
        /// 0 selects the lightweight (Lite/LW) sky here, in OnLoadComplete, Initialize, SetParent
        /// and Apply(daytime); any other value selects the full HD sky.
        /// </summary>
        private static int _qualityEnviro = 0;
        EnviroWeather enviroWeather;
        [Inject]
        public EnviroSkyManager(EnviroSkyMgr enviroSkyMgr, ICoroutineService coroutineService, IConfiguration configuration,
            IVehicleService vehicleService, ISimulatorModes simulatorModes, IAWSCameraService cameraService, IOrchestrator orchestrator) : base(configuration)
        {
            _enviroSkyMgr = enviroSkyMgr;
            _coroutineService = coroutineService;
            _configuration = configuration;
            _vehicleService = vehicleService;
            _simulatorModes = simulatorModes;
            _cameraService = cameraService;
            _orchestrator = orchestrator;
             
            
            _configuration.TryGetValue("Configuration_EnviroQuality", out _qualityEnviro);
            
            
             _enviroSkyModifierManager = new EnviroSkyModifierManager();
            _enviroSkyCeilingManager = new EnviroSkyCeilingManager();

            // If the camera is already ready, the ceiling handler is attached now; otherwise it is
            // attached from the readiness event.
            if (_cameraService.IsServiceReady) OnCameraServiceReady(null);
            else _cameraService.OnServiceReady += OnCameraServiceReady;

            _orchestrator.OnLoadComplete += OnLoadComplete;
        }

        private void OnLoadComplete()
        {
            // Unsubscribes first, so the instance selection runs once per subscription.
            _orchestrator.OnLoadComplete -= OnLoadComplete;
            if (_qualityEnviro.Equals(0))
                _enviroSkyMgr.ActivateLWInstance();
            else
                _enviroSkyMgr.ActivateHDInstance();
            
        }

        public override void Initialize(EnvironmentConfigurationParams environmentConfigurationOverride, Transform transform)
        {
            base.Initialize(environmentConfigurationOverride, transform);
            _enviroSkySetting = _configuration.GetSetting<EnviroSkySetting>();

            EnvironmentSetting daytimeSetting = _configuration.GetSetting<EnvironmentSetting>();
            daytimeSetting.GetModifier(EnvironmentParams.TModifiers.DAYTIME, out IModifierEnvironment modifierEnvironment);
            _modifierEnvironment = (DaytimeModifier)modifierEnvironment;
            
            if (_qualityEnviro.Equals(0))
                _enviroSkyMgr.ActivateLWInstance();
            else
                _enviroSkyMgr.ActivateHDInstance();
            
            // Recreating these managers drops the preset tracked by the ceiling manager created in
            // the constructor, so the camera handler is moved to the new one.
            if (_cameraPerceptionController != null)
                _cameraPerceptionController.OnCeilingChanged -= _enviroSkyCeilingManager.OnCeilingChanged;
            _enviroSkyModifierManager = new EnviroSkyModifierManager();
            _enviroSkyCeilingManager = new EnviroSkyCeilingManager();
            if (_cameraPerceptionController != null)
                _cameraPerceptionController.OnCeilingChanged += _enviroSkyCeilingManager.OnCeilingChanged;
            
            
            // EnviroSkyReady finishes the setup once Enviro has loaded its weather prefabs.
            if (ObjectUtil.IsNotNull(_coroutineService))
                _coroutineService.StartCoroutine(this, EnviroSkyReady());
        }

        public override void Dispose()
        {
            _cameraService.OnServiceReady -= OnCameraServiceReady;

            if (_vehicleService != null)
                if (_vehicleService.MainVehicle != null && _vehicleService.MainVehicle.PerceptionController != null)
                    _vehicleService.MainVehicle.PerceptionController.OnCeilingChanged -= OnCeilingChanged;

            // Stopping relies on this flag, because the loop ends at its next pass once it is
            // false.
            doUpdatePosition = false;
            _coroutineService.StopCoroutine(this, UpdatePositionWithSpeed());

            if (_cameraService.MainLogicCamera.PerceptionController == null)
                return;
            
            // Removes the handler from the ceiling helper currently in use, which Initialize may
            // have replaced.
            _cameraPerceptionController.OnCeilingChanged -= _enviroSkyCeilingManager.OnCeilingChanged;
        }

        private void OnCameraServiceReady(IService service)
        {
            // Without a perception controller no camera ceiling events arrive, so lightning is
            // never suppressed.
            if (_cameraService.MainLogicCamera.PerceptionController == null)
                return;
            
            _cameraPerceptionController = _cameraService.MainLogicCamera.PerceptionController;
            _cameraPerceptionController.OnCeilingChanged += _enviroSkyCeilingManager.OnCeilingChanged;
        }

        protected override void OnSceneryServiceReady(IService service)
        {
           
        }

        private IEnumerator<float> EnviroSkyReady()
        {
            // Takes the weather component from the LW instance when that version is active,
            // otherwise from the global instance.
            enviroWeather = _enviroSkyMgr.currentEnviroSkyVersion.Equals(EnviroSkyMgr.EnviroSkyVersion.LW) ? _enviroSkyMgr.enviroLWInstance.Weather : EnviroSkyMgr.instance.Weather;
            // Both AddNoWeatherParticles and the vehicle ceiling handler iterate WeatherPrefabs,
            // so the code waits frame by frame until the list is filled.
            while (enviroWeather.WeatherPrefabs.Count == 0)
            {
                yield return CoroutineUtils.WaitForTheNextFrame();
            }

            SetParent(TransformParent);
            // Zone colliders are registered before vehicle colliders, so they take the first
            // trigger slots.
            SetNoWeatherParticles();
            SetVehicleColliders();
           
            SendBridgeReady();
            // The vehicle may be ready before or after the sky, so both orders end in
            // VehicleServiceReady.
            if (_vehicleService.IsServiceReady)
            {
                VehicleServiceReady();
            }else
                _vehicleService.OnServiceReady += OnVehicleServiceReady;
            
        }

        private void OnVehicleServiceReady(IService service)
        {
            _vehicleService.OnServiceReady -= OnVehicleServiceReady;
            VehicleServiceReady();
        }

        private void VehicleServiceReady()
        {
            // With no main vehicle, neither the VFX repositioning nor the vehicle ceiling handler
            // is started.
            if (_vehicleService.MainVehicle == null)
                return;
            
            doUpdatePosition = true;
            _coroutineService.StartCoroutine(this, UpdatePositionWithSpeed());
            
            if (_vehicleService.MainVehicle.PerceptionController == null)
                return;
            
            _vehicleService.MainVehicle.PerceptionController.OnCeilingChanged += OnCeilingChanged;
        }

        /// <summary>
        /// Under a ceiling every effect system of every weather prefab is deactivated, not only
        /// those of the current weather; they are reactivated when the ceiling clears.
        /// </summary>
        private void OnCeilingChanged(bool isCeiling)
        {
            foreach (var prefab in enviroWeather.WeatherPrefabs)
            {
                foreach (var effectSystem in prefab.effectSystems)
                {
                    effectSystem.gameObject.SetActive(!isCeiling);
                }
            }
        }

        private static void SetParent(Transform transform)
        {
            EnviroSkyMgr.instance.gameObject.transform.SetParent(transform);
            // _vfxTransform is the VFX child that UpdatePositionWithSpeed moves; it is found under
            // the Lite or full sky depending on quality.
            _vfxTransform = _qualityEnviro.Equals(0) ? TransformUtils.FindChildByName(EnviroSkyLite.instance.EffectsHolder.transform, "VFX") : TransformUtils.FindChildByName(EnviroSky.instance.EffectsHolder.transform, "VFX");
           
        }

        public void Apply(EnvironmentParams.TDaytime daytime, EnvironmentParams.TWeather weather,
            EnvironmentParams.TIntensity intensity)
        {
            Apply(daytime);
            Apply(weather, intensity);
        }

        public override void Apply(EnvironmentParams.TDaytime daytime)
        {
            // Converts the daytime enum to an hour through the DaytimeModifier that Initialize
            // loaded, so Initialize must run first.
            var time = _modifierEnvironment.Dictionary[daytime].DaytimeHour;
            if (_qualityEnviro.Equals(0))
                EnviroSkyLite.instance.SetInternalTimeOfDay(time);
            else
                EnviroSky.instance.SetInternalTimeOfDay(time);
            
        }

        public override void Apply(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
            // Apply logs a warning and does nothing until the bridge is ready.
            if (!IsBridgeReady)
            {
                Debug.LogWarning("El enviroSky aun no se ha inicializado. ");
                return;
            }

            // A new key finds the stored entry because the dictionary compares keys by weather and
            // intensity, not by instance.
            WeatherIntensityKey weatherIntensityKey = new WeatherIntensityKey(weather, intensity);
            if (_enviroSkySetting.Setting.TryGetValue(weatherIntensityKey, out EnviroSkyModifier preset))
            {
                // The ceiling check runs before the weather changes, so the preset's lightning
                // flag already matches the ceiling state when Enviro switches to it.
                _enviroSkyCeilingManager.CheckCeiling(preset.WeatherPreset);
                _enviroSkyModifierManager.Apply(preset);
                // Refreshes the particle lifetime that UpdatePositionWithSpeed uses to place the
                // VFX.
                GetParticles(preset);
            }
            else
            {
                Debug.LogError("No se ha encontrado definido el preset de enviroSky para la siguiente configuración " +
                               weather + " " + intensity);
            }
        }
        
        private void SetNoWeatherParticles()
        {
            List<Collider> colliders = GameObject.FindGameObjectsWithTag(NoParticleZoneTag)
                .Select(gameObject => gameObject.GetComponent<Collider>()).ToList();
            AddNoWeatherParticles(colliders);
        }

        private void SetVehicleColliders()
        {
            // In replay or training manager mode, vehicle colliders are not registered as
            // particle-free zones.
            if (_simulatorModes.IsReplayMode() || _simulatorModes.IsTrainingManagerMode()) return;
            
            if (_vehicleService is ComponentBasedVehicleService || _vehicleService.MainVehicle == null)
                return;
            
            List<Collider> colliders =
                ColliderUtility.GetSolidColliders(_vehicleService.MainVehicle.Dynamics.VehicleBase.cachedTransform)
                    .Where(collider => !collider.name.Contains("Wiper")).ToList();
            AddNoWeatherParticles(colliders);
        }
        
        private void AddNoWeatherParticles(List<Collider> colliders)
        {
            foreach (var prefab in enviroWeather.WeatherPrefabs)
            {
                foreach (var effectSystem in prefab.effectSystems)
                {
                    var trigger = effectSystem.trigger;

                    for (int i = 0; i < colliders.Count; i++)
                    {
                        // Example: with _colliderSize 2 and 5 colliders, i = 0..3 fill slots 2..5
                        // and i = 4 stops.
                        if (_colliderSize + i >= 6) //EnviroSky establece 6 como maxima cantidad de collider
                        {
                            break;
                        }

                        trigger.SetCollider(i + _colliderSize, colliders[i]);
                        trigger.enabled = true;
                    }
                }
            }

            // Stores this batch's count rather than a running total. Example: 2 zone colliders
            // make the vehicle batch start at slot 2; 7 zone colliders leave no slot for vehicle
            // colliders.
            _colliderSize = colliders.Count;
        }

        private void GetParticles(EnviroSkyModifier preset)
        {
            var effectSystems = preset.WeatherPreset.effectSystems;
            // Changes the lifetime only when the first effect system has a prefab; otherwise the
            // previous value stays.
            if (effectSystems.Any() && ObjectUtil.IsNotNull(effectSystems[0].prefab))
                _particleLifetime = effectSystems[0].prefab.GetComponentInChildren<ParticleSystem>().main.startLifetime
                .constant;
        }

        IEnumerator<float>
            UpdatePositionWithSpeed()
        {
            while (doUpdatePosition)
            {
                // Speed in m/s times lifetime in s gives metres. Example: 20 m/s × 2 s puts the
                // VFX 40 m along the vehicle's forward vector.
                var distanceAhead = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInMeterPerSecond() * _particleLifetime;
                _vfxTransform.localPosition = Vector3.zero + distanceAhead * _vehicleService.MainVehicle.Dynamics.VehicleTransform.Forward;
                yield return CoroutineUtils.WaitForTheNextFrame();
            }
        }
    }
}
