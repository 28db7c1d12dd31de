/*
 * Drives the green, yellow and red load lights of the vehicle from the fill ratio of its cargo
 * container. Nothing is wired until the injected vehicle service reports the vehicle ready. At
 * that point the handler subscribes to the container's ratio events, looks up the light descriptor
 * and the ignition controller on the main vehicle, and switches all lights off.
 */
using TellaDor.Services;
using Zenject;
using VehicleDynamics;
using UnityEngine;

public class LoadweightSystemHandler : MonoBehaviour
{
    public enum Lights
    {
        none,
        green,
        yellow,
        red
    }

    private IVehicleService vehicleService;
    private VehicleCargoContainer vehicleCargoContainer;
    private LoadweightSystemDescriptor descriptor;
    private IIgnitionController ignitionController;
    private bool initialized = false;

    /// <summary>
    /// Vehicle service is injected on the vehicle prefab upon scene initialization
    /// </summary>
    /// <param name="vehicleService">Injected vehicle service</param>
    [Inject]
    private void Initialize(IVehicleService vehicleService)
    {
        this.vehicleService = vehicleService;
        this.vehicleService.SubscribeVehicleReady(OnVehicleServiceReady);
    }
    private void OnVehicleServiceReady()
    {
        vehicleCargoContainer = GetComponent<VehicleCargoContainer>();
        vehicleCargoContainer.OnRatioVariation += OnRatioVariation;

        descriptor = vehicleService.MainVehicle.GetComponentInVehicle<LoadweightSystemDescriptor>();
        ignitionController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();
        initialized = true;
        enabled = true;

        descriptor.GreenLight.SetActive(false);
        descriptor.YellowLight.SetActive(false);
        descriptor.RedLight.SetActive(false);
    }
    /// <summary>
    /// At most one lamp is lit per ratio change: all are off at 0.2 or less or with the key off,
    /// green up to 0.7, yellow below 1, and red at 1 or above. For example, 0.75 lights only
    /// yellow.
    /// </summary>
    public void OnRatioVariation(float previousRatio, float newRatio)
    {
        // Events that arrive before the vehicle is ready are ignored, because descriptor and
        // ignitionController are still unset.
        if (!initialized)
            return;

        if (newRatio <= 0.2f
            || ignitionController.KeyStatus == IgnitionState.Off)
        {
            descriptor.GreenLight.SetActive(false);
            descriptor.YellowLight.SetActive(false);
            descriptor.RedLight.SetActive(false);

        }
        else if (newRatio <= 0.7f)
        {
            descriptor.GreenLight.SetActive(true);
            descriptor.YellowLight.SetActive(false);
            descriptor.RedLight.SetActive(false);
        }
        else if (newRatio < 1.0f)
        {
            descriptor.GreenLight.SetActive(false);
            descriptor.YellowLight.SetActive(true);
            descriptor.RedLight.SetActive(false);
        }
        else
        {
            descriptor.GreenLight.SetActive(false);
            descriptor.YellowLight.SetActive(false);
            descriptor.RedLight.SetActive(true);
        }
    }
    private void OnDestroy()
    {
        vehicleCargoContainer.OnRatioVariation -= OnRatioVariation;
    }
}
