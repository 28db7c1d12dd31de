/*
 * Drives a vehicle's dust particle effect: emission is allowed only on a sunny day and only where
 * the scenery ground is not asphalt, and while it is allowed the particles start faster as the car
 * goes faster. Injection subscribes the component to the scene flow. InitializeInScene gathers the
 * car components, checks the ground and subscribes to environment changes, which
 * FinalizeInExercise undoes.
 */
using UnityEngine;
using Zenject;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Configuration;
using TellaDor.Services.SceneryService;

public class TrafficParticleEmmiter : MonoBehaviour, IInitializeInScene, IFinalizeInExercise
{


    [Inject]
    void Resolve(IOrchestrator orchestrator, IEnvironmentService environmentService, IConfiguration configuration)
    {
        SubscribeToFlow(orchestrator);
        _environmentService = environmentService;
        _configuration = configuration;
    }



    public void SubscribeToFlow(IOrchestrator orchestrator)
    {
        orchestrator.SubscribeInitializeInScene(this);
        orchestrator.SubscribeFinalizeInExercise(this);
    }




    public void InitializeInScene()
    {
        // Unity's overloaded comparison makes this true once the component has been destroyed, so
        // a late flow call does nothing.
        if (this == null)
            return;

        RetrieveCarComponents();
        CheckFloor();
        _environmentService.OnEnvConfiguration += OnEnvironmentConfiguration;
    }

    public void FinalizeInExercise()
    {
        _environmentService.OnEnvConfiguration -= OnEnvironmentConfiguration;
    }


    void RetrieveCarComponents()
    {
        _simplecar = GetComponent<JALTALORTrafficSimpleCar>();
        _trafficAI = GetComponent<JALTALORTrafficAI>();
        JALTALORTrafficVehicleGraphicsDescriptor graphicsdescriptor = GetComponentInChildren<JALTALORTrafficVehicleGraphicsDescriptor>();
        
        if (graphicsdescriptor != null)
        {
            // The cloud object is activated but starts with emission off; its start speed is saved
            // as the reference for scaling.
            _dustCloud = graphicsdescriptor.DustParticleClone;
            if (ObjectUtil.IsNotNull(_dustCloud))
            {
                _dustCloud.gameObject.SetActive(true);
                _emitter = _dustCloud.emission;
                _emitter.enabled = false;
                _initialSpeed = _dustCloud.main.startSpeed.constant;
            }
        }
        else
        {
            // Vehicles without a graphics descriptor lose this component; Unity destroys it at the
            // end of the frame, so the rest of InitializeInScene still runs.
            Destroy(this);
        }
    }

    void CheckFloor()
    {
        BasicScenerySetting basicScenerySetting = _configuration.GetSetting<BasicScenerySetting>();

        // No allowed grounds, or asphalt ground, removes the effect. Otherwise the current
        // environment is applied at once rather than waiting for the next change.
        if (basicScenerySetting.allowedGrounds.Length == 0 || basicScenerySetting.asphaltGround == AsphaltGroundType.ASPHALT)
        {
            Destroy(this);
        }
        else
        {
            OnEnvironmentConfiguration(_environmentService.EnvironmentConfig);

        }

    }
    public void Initialize()
    {
        enabled = true;
    }

    void Update()
    {
        if (!_emissionAuthorized || ObjectUtil.IsNull(_dustCloud))
            return;

        // Above speed 5 the start speed scales with the fraction of top speed; e.g. an initial
        // speed of 2, a car speed of 15 and a max of 30 give 1.
        if (_trafficAI.CarSpeed > 5)
        {
            var main = _dustCloud.main;
            main.startSpeed = _initialSpeed * _trafficAI.CarSpeed / _simplecar.maxSpeed;
            _emitter.enabled = true;
        }

        else
            _emitter.enabled = false;

    }

    private void OnEnvironmentConfiguration(IEnvironmentConfiguration environmentConfiguration)
    {
        if (environmentConfiguration.CurrentDaytime == EnvironmentParams.TDaytime.DAY && environmentConfiguration.CurrentWeather == EnvironmentParams.TWeather.SUNNY)
        {
            _emissionAuthorized = true;
        }
        else
        {
            _emissionAuthorized = false;
            if (ObjectUtil.IsNotNull(_dustCloud))
                _emitter.enabled = false;
        }

    }

    private IEnvironmentService _environmentService;
    private ITrafficService _trafficService;
    private IConfiguration _configuration;
    ParticleSystem _dustCloud;
    JALTALORTrafficAI _trafficAI;
    JALTALORTrafficSimpleCar _simplecar;
    ParticleSystem.EmissionModule emitter;
    private float _initialSpeed;
    bool _emissionAuthorized;
    ParticleSystem.EmissionModule _emitter;
}
