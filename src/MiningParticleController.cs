/*
 * Starts and stops the particle emitters of one arm of a mining vehicle from its cargo changes and
 * its movement. The orchestrator calls InitializeInScene, which waits for the vehicle service to
 * sort the vehicle's descriptors for the matching arm into dig, throw, push and movement lists. It
 * also waits for the environment service before hooking each emitter's environment configuration.
 * Cargo ratio events start the dig or throw emitters and stamp a time, and Update stops them once
 * that time is old enough while toggling the movement emitters from track or speed state.
 * FinalizeInScene removes the environment handlers added earlier.
 */
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;
using VehicleDynamics;

public class MiningParticleController : MonoBehaviour, TellaDor.Services.IInitializeInScene, TellaDor.Services.IFinalizeInScene
{
    private List<MiningParticleDescriptor> _throwParticleDescriptors = new List<MiningParticleDescriptor>();
    private List<MiningParticleDescriptor> _diggParticleDescriptors = new List<MiningParticleDescriptor>();
    private List<MiningParticleDescriptor> _pushParticleDescriptors = new List<MiningParticleDescriptor>();
    private List<MiningParticleDescriptor> _movementParticleDescriptors = new List<MiningParticleDescriptor>();
    /// <summary>
    /// Assigned in the inspector; its OnRatioVariation event is what starts the dig and throw
    /// emitters.
    /// </summary>
    public VehicleCargoContainer _vehicleContainer;
    private IVehicleRigidbody _vehicleRigidboby;
    [Inject] private IVehicleService _vehicleService;
    [Inject] private IEnvironmentService _environmentService;
    private ParticleSystemEnvironmentConfiguration particleSystemEnvironmentConfiguration;
    /// <summary>
    /// Every configuration hooked to the environment service, kept so that FinalizeInScene can
    /// remove the same handlers.
    /// </summary>
    private List<ParticleSystemEnvironmentConfiguration> _subscribedEnvironmentConfigurations = new List<ParticleSystemEnvironmentConfiguration>();

    /// <summary>
    /// Seconds without a cargo ratio change after which Update stops the dig and throw emitters.
    /// </summary>
    public float particleOffsetTime = 2.0f;
    /// <summary>
    /// Only descriptors whose isBackArm equals this value are collected, so one controller serves
    /// one arm.
    /// </summary>
    public bool isBackArm = false;
    private float _timeTillSleep;
    private float _lastTime;
    private float _lastTimeforPush;

    private ITracks _trackController;
    private bool _isTrackVehicle;

    private bool movementActive = false;

    [SerializeField]
    private double _vehicleSpeedThreshold = 5;

    /// <summary>
    /// Services are injected on the vehicle prefab upon scene initialization
    /// </summary>
    /// <param name="o">Injected orchestrator object</param>
    [Inject]
    private void Initialize(IOrchestrator o)
    {
        SubscribeToFlow(o);
        // Kept disabled so that Update, which reads the vehicle rigidbody, does not run before
        // OnVehicleServiceReady enables it.
        enabled = false;
    }

    private void OnVehicleServiceReady()
    {
        MiningParticleDescriptor[] miningParticleDescriptors =
            _vehicleService.MainVehicle.GetComponentsInVehicle<MiningParticleDescriptor>();

        _trackController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ITracks>();
        // A vehicle without a tracks component relies on speed alone to start the movement
        // emitters.
        _isTrackVehicle = ObjectUtil.IsNotNull(_trackController);

        foreach (MiningParticleDescriptor descriptor in miningParticleDescriptors)
        {
            if (descriptor.isBackArm == isBackArm)
            {
                // Descriptors with any other emitter type are left out of every list.
                if (descriptor.ParticleEmmiterType == TMiningParticleSystem.DIGGER)
                    _diggParticleDescriptors.Add(descriptor);
                else if (descriptor.ParticleEmmiterType == TMiningParticleSystem.THROWER)
                    _throwParticleDescriptors.Add(descriptor);
                else if (descriptor.ParticleEmmiterType == TMiningParticleSystem.PUSHER)
                    _pushParticleDescriptors.Add(descriptor);
                else if (descriptor.ParticleEmmiterType == TMiningParticleSystem.MOVEMENT)
                    _movementParticleDescriptors.Add(descriptor);

            }
        }

        _vehicleContainer.OnRatioVariation += OnCargoRatioVariation;

        _vehicleRigidboby = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleRigidbody>();

        enabled = true;
    }

    /// <summary>
    /// Relational operators bind tighter than equality, so the test inside is isActiveAndEnabled ==
    /// (newRatio &gt;= 0.05). Emitters react when the container is active and at least 5% full, or
    /// when it is inactive and under 5%.
    /// </summary>
    private void OnCargoRatioVariation(float previousRatio, float newRatio)
    {
        //checkeo si cambio estado(Activado o des activo) o llenado o no
        if (_vehicleContainer.isActiveAndEnabled == newRatio >= 0.05f)
        {
            //checkeo si esta llenado o no
            if (previousRatio > newRatio)
            {
                // A falling ratio plays the throw emitters, and an emitter that is already playing
                // is left alone rather than restarted.
                foreach (MiningParticleDescriptor descriptor in _throwParticleDescriptors)
                {
                    if (!descriptor.ParticleEmmiter.isPlaying)
                        descriptor.ParticleEmmiter.Play();
                }
            }
            else
            {
                // A rising or unchanged ratio plays the dig emitters instead.
                foreach (MiningParticleDescriptor descriptor in _diggParticleDescriptors)
                    if (!descriptor.ParticleEmmiter.isPlaying)
                        descriptor.ParticleEmmiter.Play();
            }
        }

        // The time is stamped on every change, even when no emitter was started, which postpones
        // the stop in Update. For example, with particleOffsetTime 2 and the last change at 10 s,
        // the emitters stop on the first frame after 12 s.
        _lastTime = Time.timeSinceLevelLoad;
        enabled = true;
    }

    private void Update()
    {
        // Once the gap is exceeded this runs every frame, so Stop is called again on emitters that
        // are already stopped.
        if (Time.timeSinceLevelLoad - _lastTime > particleOffsetTime)
        {
            foreach (MiningParticleDescriptor descriptor in _throwParticleDescriptors)
                descriptor.ParticleEmmiter.Stop();

            foreach (MiningParticleDescriptor descriptor in _diggParticleDescriptors)
                descriptor.ParticleEmmiter.Stop();
        }

        // movementActive flips only when the movement state changes, so Play and Stop are not
        // called every frame.
        if (!movementActive)
        {
            // && binds tighter than ||, so either a tracked vehicle with a moving track or an
            // absolute speed above _vehicleSpeedThreshold starts the effects.
            if (_isTrackVehicle && TracksAreMoving() || Mathf.Abs(_vehicleRigidboby.SpeedInKilometersPerHour()) > _vehicleSpeedThreshold)
            {
                foreach (MiningParticleDescriptor descriptor in _movementParticleDescriptors)
                {
                    descriptor.ParticleEmmiter.Play();
                    movementActive = true;
                }
            }
        }
        else
        {
            // The effects stop once speed is at or below the threshold and, on a tracked vehicle,
            // the tracks have also halted.
            if (!(_isTrackVehicle && TracksAreMoving()) && Mathf.Abs(_vehicleRigidboby.SpeedInKilometersPerHour()) <= _vehicleSpeedThreshold)
            {
                foreach (MiningParticleDescriptor descriptor in _movementParticleDescriptors)
                {
                    descriptor.ParticleEmmiter.Stop();
                    movementActive = false;
                }
            }
        }
    }

    private bool TracksAreMoving()
    {
        // Any nonzero value on either track counts as moving.
        return _trackController.LeftTrack != 0 || _trackController.RightTrack != 0;
    }

    /// <summary>
    /// Only the dig and throw emitters are stopped here; the movement emitters and movementActive
    /// keep their state.
    /// </summary>
    private void OnDisable()
    {
        foreach (MiningParticleDescriptor descriptor in _throwParticleDescriptors)
            descriptor.ParticleEmmiter.Stop();

        foreach (MiningParticleDescriptor descriptor in _diggParticleDescriptors)
            descriptor.ParticleEmmiter.Stop();
    }

    public void SubscribeToFlow(IOrchestrator orchestrator)
    {
        orchestrator.SubscribeInitializeInScene(this);
    }

    public void InitializeInScene()
    {
        // The descriptor lists are filled later, when the vehicle service reports the vehicle
        // ready.
        _vehicleService.SubscribeVehicleReady(OnVehicleServiceReady);

        if (_environmentService.IsServiceReady)
        {
            SubscribeParticlesSystems();
        }
        else
        {
            _environmentService.OnServiceReady += EnvironmentReady;
        }
    }


    public void FinalizeInScene()
    {
        foreach (ParticleSystemEnvironmentConfiguration configuration in _subscribedEnvironmentConfigurations)
        {
            _environmentService.OnEnvConfiguration -= configuration.OnEnvConfiguration;
        }
        // Cleared so that a later FinalizeInScene does not remove the same handlers again.
        _subscribedEnvironmentConfigurations.Clear();
    }

    private void EnvironmentReady(IService service)
    {
        // A null service is ignored, and the handler stays subscribed for a later call.
        if (service != null)
        {
            // The handler removes itself first, so this path hooks the configurations at most
            // once.
            _environmentService.OnServiceReady -= EnvironmentReady;

            SubscribeParticlesSystems();
        }
    }

    private void SubscribeToEnvironmentChange(MiningParticleDescriptor miningParticleDescriptor)
    {
        // The field holds only the most recent configuration looked up; the list keeps all of
        // them.
        particleSystemEnvironmentConfiguration = miningParticleDescriptor.gameObject.GetComponent<ParticleSystemEnvironmentConfiguration>();
        if (ObjectUtil.IsNotNull(particleSystemEnvironmentConfiguration))
        {
            // Applies the current environment configuration at once, then follows later changes
            // through the event.
            particleSystemEnvironmentConfiguration.OnEnvConfiguration(_environmentService.EnvironmentConfig);
            _environmentService.OnEnvConfiguration += particleSystemEnvironmentConfiguration.OnEnvConfiguration;
            _subscribedEnvironmentConfigurations.Add(particleSystemEnvironmentConfiguration);
        }
    }

    /// <summary>
    /// Hooks the configurations of the descriptors present in the lists when it runs, in the order
    /// movement, dig, push, throw. Descriptors sorted into the lists after this call are not
    /// hooked.
    /// </summary>
    private void SubscribeParticlesSystems()
    {
        for (int i = 0; i < _movementParticleDescriptors.Count; i++)
        {
            SubscribeToEnvironmentChange(_movementParticleDescriptors[i]);
        }
        for (int i = 0; i < _diggParticleDescriptors.Count; i++)
        {
            SubscribeToEnvironmentChange(_diggParticleDescriptors[i]);
        }
        for (int i = 0; i < _pushParticleDescriptors.Count; i++)
        {
            SubscribeToEnvironmentChange(_pushParticleDescriptors[i]);
        }
        for (int i = 0; i < _throwParticleDescriptors.Count; i++)
        {
            SubscribeToEnvironmentChange(_throwParticleDescriptors[i]);
        }
    }
}
