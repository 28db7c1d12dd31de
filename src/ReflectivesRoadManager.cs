/*
 * Turns on the emission keyword of every material under this object only while at least one
 * vehicle light reports on and the current daytime's flag is set. Initialize gathers the
 * materials, then subscribes to the data bus and the environment service, waiting for each to
 * become ready if it is not yet. OnLights and EnvironmentServiceOnEnvConfiguration each update one
 * half of that condition and then call UpdateMaterial. OnDestroy removes the subscriptions.
 */
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using TellaDor.Services.EnvironmentService;
using Zenject;

public class ReflectivesRoadManager : MonoBehaviour
{
    /// <summary>
    /// Per-daytime switches set in the inspector; the one matching the current daytime decides
    /// whether emission is allowed at all.
    /// </summary>
    public bool _dawn;
    public bool _day;
    public bool _dusk;
    public bool _night;

    private IDataBusService _dataBusService;
    private IEnvironmentService _environmentService;
    
    /// <summary>
    /// Distinct shared materials of all child renderers, so a keyword change reaches every renderer
    /// that uses the same material asset.
    /// </summary>
    private List<Material> _material = new List< Material>();
    private bool _isEnabled;
    /// <summary>
    /// Count of light values that arrived as true minus those that arrived as false, never below
    /// zero. It is not kept per key, so a repeated true for the same key adds again.
    /// </summary>
    private int _lightsEnabled;
    /// <summary>
    /// Stays false until the first environment configuration arrives, so there is no emission
    /// before that.
    /// </summary>
    private bool _environmentCondition;

    [Inject]
    void Initialize(IDataBusService dataBusService, IEnvironmentService environmentService)
    {
        _dataBusService = dataBusService;
        _environmentService = environmentService;
        
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in renderers)
        {
            foreach (Material material in renderer.sharedMaterials)
            {
                // Skips a material used by several renderers or slots, so each one is switched
                // once.
                if (!_material.Contains(material))
                    _material.Add(material);
            }
        }

        // Handle the ready case now, otherwise wait for the service's ready event; the environment
        // service below follows the same pattern.
        if (_dataBusService.IsServiceReady)
            OnServiceReady(null);
        else
            _dataBusService.OnServiceReady += OnServiceReady;
        
        if (_environmentService.IsServiceReady)
            EnvironmentServiceOnServiceReady(null);
        else
            _environmentService.OnServiceReady += EnvironmentServiceOnServiceReady;
    }

    void OnServiceReady(IService service)
    {
        _dataBusService.SubscribeOnChangeValue(DataBusKey.BeamLights, OnLights);
        _dataBusService.SubscribeOnChangeValue(DataBusKey.FullBeamLights, OnLights);
        _dataBusService.SubscribeOnChangeValue(DataBusKey.FrontFogLights, OnLights);
    }

    void EnvironmentServiceOnServiceReady(IService service)
    {
        _environmentService.OnEnvConfiguration += EnvironmentServiceOnEnvConfiguration;
    }

    void EnvironmentServiceOnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
    {
        // A daytime value with no case here leaves the previous condition unchanged.
        switch (environmentConfiguration.CurrentDaytime)
        {
            case EnvironmentParams.TDaytime.DAWN:
                _environmentCondition = _dawn;
                break;
            case EnvironmentParams.TDaytime.DAY:
                _environmentCondition = _day;
                break;
            case EnvironmentParams.TDaytime.DUSK:
                _environmentCondition = _dusk;
                break;
            case EnvironmentParams.TDaytime.NIGHT:
                _environmentCondition = _night;
                break;
        }

        UpdateMaterial();
    }

    void OnLights(DataBusObject data)
    {
        // Example: beam on gives 1, fog on gives 2, beam off gives 1, so emission stays allowed
        // until both are off. A false that arrives at zero is ignored.
        if ((bool)data.Value)
            _lightsEnabled++;
        else if (_lightsEnabled > 0)
            _lightsEnabled--;

        _isEnabled = (_lightsEnabled) != 0;

        UpdateMaterial();        
    }

    void UpdateMaterial()
    {
        foreach (Material m in _material)
        {
            if (_isEnabled && _environmentCondition)
                m.EnableKeyword("EMISSION");
            else
                m.DisableKeyword("EMISSION");
        }
    }

    void OnDestroy()
    {
        Destroy();
    }

    void Destroy()
    {
        _dataBusService.OnServiceReady -= OnServiceReady;
        _environmentService.OnServiceReady -= EnvironmentServiceOnServiceReady;
        _environmentService.OnEnvConfiguration -= EnvironmentServiceOnEnvConfiguration;

        UnsubscribeToLights();
    }

    private void UnsubscribeToLights()
    {
        if (ObjectUtil.IsNotNull(_dataBusService))
        {
            _dataBusService.UnsubscribeOnChangeValue(DataBusKey.BeamLights, OnLights);
            _dataBusService.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, OnLights);
            _dataBusService.UnsubscribeOnChangeValue(DataBusKey.FrontFogLights, OnLights);
        }
    }
}
