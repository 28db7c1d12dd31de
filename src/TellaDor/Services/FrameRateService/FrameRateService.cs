/*
 * Drives rearview cameras by hand. Subscribed cameras are disabled and sorted into four priority
 * tiers. Each tier is rendered by its own coroutine, which renders its list and then waits that
 * tier's interval. Every frame, Update reads the FPS from FpsCounter and chooses the four
 * intervals: the higher the FPS, the more tiers share the high interval. The two lower tiers run
 * only while vehicle speed is at or below a threshold; their loops exit when it rises, and Update
 * restarts them. Environment configuration changes and cargo load changes each trigger one delayed
 * render of all tiers.
 */
using System;
using Zenject;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

namespace TellaDor.Services.FrameRateService
{
    public class FrameRateService : MonoService, IFrameRateService
    {
        /// <summary>
        /// These services are filled by Zenject injection before InitializeInScene.
        /// </summary>
        [Inject] private IAWSCameraService cameraService;
        [Inject] private VR.IGlobalVRService globalVrService;
        [Inject] private EnvironmentService.IEnvironmentService _environmentService;
        [Inject] private VehicleDynamics.IVehicleService _vehicleService;
        [Inject] private IInputService _inputService;

        private VehicleDynamics.ICargo cargo;
        
        /// <summary>
        /// Set once the vehicle is ready. Update returns early until then, because
        /// _vehicleRigidbody is still null.
        /// </summary>
        private bool _initialized = false;
        /// <summary>
        /// The intervals stay 0 until Update first assigns them, so loops started earlier wait as
        /// short as possible.
        /// </summary>
        private float _highUpdateInterval;
        private float _midHighUpdateInterval;
        private float _midLowUpdateInterval;
        private float _lowUpdateInterval;
        
        private VehicleDynamics.IVehicleRigidbody _vehicleRigidbody;
        /// <summary>
        /// The first flag records whether speed currently allows the secondary tiers. The second
        /// records whether the secondary loops were started for that state with both lists
        /// non-empty.
        /// </summary>
        private bool _updateSecondarySettings;
        private bool _currentUpdateSecondarySettings;
        /// <summary>
        /// These flags keep each secondary tier to a single running loop.
        /// </summary>
        private bool _midLowRunning;
        private bool _lowRunning;

        public int CurrentFps => FpsCounter.CurrentFps;
        
        /// <summary>
        /// Delay in seconds before a forced render of all tiers.
        /// </summary>
        public float WaitingTimeToRefresh { get; set; } = 1.5f;

        public FrameRateSetting FrameRateSetting;

        public FPSCounter FpsCounter;

        public FrameRateSetting RateSetting => FrameRateSetting;

        bool _systemEnabled = true;

        /// <summary>
        /// FinalizeInScene sets these lists to null, so SubscribeCamera must not be called after
        /// it.
        /// </summary>
        private List<Camera> _lowFrameRate = new List<Camera>();
        private List<Camera> _midLowFrameRate = new List<Camera>();
        private List<Camera> _midHighFrameRate = new List<Camera>();
        private List<Camera> _highFrameRate = new List<Camera>();

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
        
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // A prior instance makes initialization fail with a code, and the service is not
            // marked ready.
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, ServiceFailedCode.CODE_SERVICE_IN_SCENE_ALREADY_INSTANCED, 1, $"Service {ServiceName} has been instanced twice");
                return;
            }
            
            // If the environment service is not ready yet, subscription waits for its ready event.
            if (_environmentService.IsServiceReady) 
                SubscribeToChangeEnvironment();
            else
                _environmentService.OnServiceReady += EnvironmentServiceOnServiceReady;

            if (_vehicleService.IsServiceReady)
                VehicleServiceReady();
            else
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;

            // FpsCounter must be assigned on this component, because CurrentFps reads from it.
            FpsCounter.Initialize(_inputService);
            StartAllCoroutines();

            IsServiceReady = true;
            
            OnServiceReady?.Invoke(this);
        }

        public void OnExerciseEndInScene()
        {
            // Only the flag changes. The render loops keep running until FinalizeInScene or
            // OnDisable.
            IsServiceReady = false;
        }

        public void FinalizeInScene()
        {
            _initialized = false;
            // Coroutines are stopped before the lists are nulled, so no loop iterates a null list.
            StopAllCoroutines();
            _lowFrameRate.Clear();
            _lowFrameRate = null;
            _midLowFrameRate.Clear();
            _midLowFrameRate = null;
            _midHighFrameRate.Clear();
            _midHighFrameRate = null;
            _highFrameRate.Clear();
            _highFrameRate = null;
            _environmentService.OnEnvConfiguration -= EnvironmentServiceOnEnvConfiguration;

            if (cargo != null)
                cargo.OnLoadChanged -= CargoOnOnLoadChanged;
        }
        
        private void EnvironmentServiceOnServiceReady(IService service)
        {
            // The handler removes itself, so it runs once.
            _environmentService.OnServiceReady -= EnvironmentServiceOnServiceReady;
            SubscribeToChangeEnvironment();
        }

        private void SubscribeToChangeEnvironment()
        {
            _environmentService.OnEnvConfiguration += EnvironmentServiceOnEnvConfiguration;
            // Besides listening for changes, this queues one forced refresh.
            StartCoroutine(ForceUpdateRearviews());
        }

        private void VehicleServiceOnServiceReady(IService service)
        {
            _vehicleService.OnServiceReady -= VehicleServiceOnServiceReady;
            VehicleServiceReady();
        }

        private void VehicleServiceReady()
        {
            _initialized = true;
            // Assumes MainVehicle and its dynamics exist once the vehicle service is ready.
            _vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            
            cargo = _vehicleService.MainVehicle.GetComponentInVehicle<VehicleDynamics.ICargo>();
            // Cargo is optional. Without it, only environment changes force a refresh.
            if(cargo == null)
                return;
            
            cargo.OnLoadChanged += CargoOnOnLoadChanged;
        }
        
        private void EnvironmentServiceOnEnvConfiguration(EnvironmentService.IEnvironmentConfiguration environmentConfiguration)
        {
            StartCoroutine(ForceUpdateRearviews());
        }

        private void CargoOnOnLoadChanged()
        {
            StartCoroutine(ForceUpdateRearviews());
        }

        /// <summary>
        /// Each trigger starts its own copy of this coroutine. After WaitingTimeToRefresh (1.5 s by
        /// default), all tiers render once, from high to low.
        /// </summary>
        IEnumerator ForceUpdateRearviews()
        {
            yield return new WaitForSeconds(WaitingTimeToRefresh);
            
            foreach( var camera in _highFrameRate ) camera.Render();
            foreach( var camera in _midHighFrameRate ) camera.Render();
            foreach( var camera in _midLowFrameRate ) camera.Render();
            foreach( var camera in _lowFrameRate ) camera.Render();
        }

        void StartAllCoroutines()
        {
            StartCoroutine(HighUpdateCameras());
            StartCoroutine(MidHighUpdateCameras());
            StartSecondaryCoroutines();
        }

        public void SubscribeCamera(Camera camera, Priority renderPriority, Renderer rearviewRenderer)
        {
            // Disabling the camera stops Unity from rendering it automatically, so only Render
            // calls from this service draw it.
            camera.enabled = false;

            switch (renderPriority)
            {
                case Priority.LOW:
                    _lowFrameRate.Add(camera);
                    break;
                case Priority.MID_LOW:
                    _midLowFrameRate.Add(camera);
                    break;
                case Priority.MID_HIGH:
                    _midHighFrameRate.Add(camera);
                    break;
                case Priority.HIGH:
                    _highFrameRate.Add(camera);
                    break;
                default:
                    // Any value outside the four priorities throws.
                    throw new ArgumentOutOfRangeException(nameof(renderPriority), renderPriority, null);
            }
        }

        void Update()
        {
            if(!_initialized)
                return;

            // With the default threshold of 5, a speed of 4 km/h gives true. A speed of 6 gives
            // false, and the secondary loops end after their current wait.
            _updateSecondarySettings = _vehicleRigidbody.SpeedInKilometersPerHour() <= RateSetting.SpeedToRenderSecondaryRearviews;

            // Restarts the secondary coroutines until every secondary tier has a running loop.
            // Those loops clear _currentUpdateSecondarySettings when they exit, which arms this
            // check again.
            if (_updateSecondarySettings && _updateSecondarySettings != _currentUpdateSecondarySettings)
                StartSecondaryCoroutines();
            
            // With defaults 45/35/30: FPS 50 uses the high interval for all tiers. FPS 40 keeps it
            // for the top two tiers. FPS 32 gives high, mid-high, mid-low, mid-low. FPS 30 gives
            // each tier its own interval, because 30 is not greater than 30.
            if (CurrentFps > RateSetting.HighFrameRate)
            {
                _highUpdateInterval = RateSetting.HighUpdateInterval;
                _midHighUpdateInterval = RateSetting.HighUpdateInterval;
                _midLowUpdateInterval = RateSetting.HighUpdateInterval;
                _lowUpdateInterval = RateSetting.HighUpdateInterval;
            }
            else if (CurrentFps > RateSetting.MidHighFrameRate)
            {
                _highUpdateInterval = RateSetting.HighUpdateInterval;
                _midHighUpdateInterval = RateSetting.HighUpdateInterval;
                _midLowUpdateInterval = RateSetting.MidHighUpdateInterval;
                _lowUpdateInterval = RateSetting.MidHighUpdateInterval;
            }
            else if (CurrentFps > RateSetting.MidLowFrameRate)
            {
                _highUpdateInterval = RateSetting.HighUpdateInterval;
                _midHighUpdateInterval = RateSetting.MidHighUpdateInterval;
                _midLowUpdateInterval = RateSetting.MidLowUpdateInterval;
                _lowUpdateInterval = RateSetting.MidLowUpdateInterval;
            }
            else
            {
                _highUpdateInterval = RateSetting.HighUpdateInterval;
                _midHighUpdateInterval = RateSetting.MidHighUpdateInterval;
                _midLowUpdateInterval = RateSetting.MidLowUpdateInterval;
                _lowUpdateInterval = RateSetting.LowUpdateInterval;
            }
        }

        private void StartSecondaryCoroutines()
        {
            // Example: while slow, with mid-low cameras but an empty low list, this stays false.
            // Update then calls here every frame, but the running flag keeps the mid-low loop from
            // starting twice.
            _currentUpdateSecondarySettings = _updateSecondarySettings && _midLowFrameRate.Count != 0 && _lowFrameRate.Count != 0;
            
            if(_midLowFrameRate.Count != 0 && !_midLowRunning)
            {
                _midLowRunning = true;
                StartCoroutine(MidLowUpdateCameras());
            }
            
            if(_lowFrameRate.Count != 0 && !_lowRunning)
            {
                _lowRunning = true;
                StartCoroutine(LowUpdateCameras());
            }
        }

        /// <summary>
        /// The top two tiers ignore speed and stop only when _systemEnabled is false. They read
        /// their list on every pass, so cameras added later are picked up.
        /// </summary>
        IEnumerator HighUpdateCameras()
        {
            while (_systemEnabled)
            {
                Profiler.BeginSample("FrameRateService HighUpdateCameras");
                foreach( var camera in _highFrameRate ) camera.Render();
                Profiler.EndSample();
                yield return new WaitForSeconds(_highUpdateInterval);
            }
        }
        
        IEnumerator MidHighUpdateCameras()
        {
            while (_systemEnabled)
            {
                Profiler.BeginSample("FrameRateService MidHighUpdateCameras");
                foreach( var camera in _midHighFrameRate ) camera.Render();
                Profiler.EndSample();
                yield return new WaitForSeconds(_midHighUpdateInterval);
            }
        }
        
        /// <summary>
        /// Exits when speed rises above the threshold or the system is disabled.
        /// </summary>
        IEnumerator MidLowUpdateCameras()
        {
            while (_systemEnabled && _updateSecondarySettings)
            {
                Profiler.BeginSample("FrameRateService MidLowUpdateCameras");
                foreach( var camera in _midLowFrameRate ) camera.Render();
                Profiler.EndSample();
                yield return new WaitForSeconds(_midLowUpdateInterval);
            }

            // Clearing both flags lets Update start the loop again once speed drops.
            _midLowRunning = false;
            _currentUpdateSecondarySettings = false;
        }
        
        IEnumerator LowUpdateCameras()
        {
            while (_systemEnabled && _updateSecondarySettings)
            {
                Profiler.BeginSample("FrameRateService LowUpdateCameras");
                foreach( var camera in _lowFrameRate ) camera.Render();
                Profiler.EndSample();
                yield return new WaitForSeconds(_lowUpdateInterval);
            }

            _lowRunning = false;
            _currentUpdateSecondarySettings = false;
        }

        /// <summary>
        /// Passing false lets the loops exit after their current wait. Passing true restarts them,
        /// and the running flags stop duplicate secondary loops.
        /// </summary>
        public void EnableCameras(bool enable)
        {
            _systemEnabled = enable;
            
            if (_systemEnabled)
            {
                StartAllCoroutines();
            }
        }

        void OnEnable() {
            _systemEnabled = true;
            StartAllCoroutines();
        }
        
        void OnDisable() {
            _systemEnabled = false;
            // StopAllCoroutines skips the loops' cleanup lines, so the running flags are reset
            // here by hand.
            StopAllCoroutines();
            _midLowRunning = false;
            _lowRunning = false;
        }
    }
}
