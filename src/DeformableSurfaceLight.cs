/*
 * Switches a Light on this GameObject on or off whenever the environment service publishes a
 * configuration. The light is on only for DAY together with SUNNY weather, and off for any other
 * combination. Injection fetches the Light and subscribes to the service, and destruction removes
 * that subscription.
 */
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

public class DeformableSurfaceLight : MonoBehaviour
{
    private IEnvironmentService _envService = null;
    private Light _light;
    
    [Inject]
    void Inject(IOrchestrator o, IEnvironmentService e)
    {
        _envService = e;
        _envService.OnEnvConfiguration += OnEnvConfiguration;

        // Fetched once here, so the Light must already be on this GameObject when injection runs.
        _light = gameObject.GetComponent<Light>();
    }
    
    private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
    {
        // The cast and GetHashCode both yield the enum's underlying integer, so this reads as
        // CurrentDaytime == DAY.
        if ((int)environmentConfiguration.CurrentDaytime == TDaytime.DAY.GetHashCode() && environmentConfiguration.CurrentWeather == TWeather.SUNNY)
        {
            EnabledLight(true);
        }
        else
            EnabledLight(false);
    }

    private void EnabledLight(bool enabled)
    {
        _light.enabled = enabled;
    }
    
    void OnDestroy()
    {
        // Removes the handler so the service stops calling into a destroyed component.
        _envService.OnEnvConfiguration -= OnEnvConfiguration;
    }

}
