/*
 * Vehicle-side cargo container that stays disabled until the vehicle service reports the vehicle
 * ready. It then sizes itself from the vehicle's cargo component payload times
 * fakeCargomultiplier. Each real change of cargo is pushed to that component as a load ratio and
 * announced through OnRatioVariation and OnCargoVariation, and a completed respawn empties it.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;
using TellaDor.Services;
using Rewired;

public class VehicleCargoContainer : CCargoContainer
{
    public delegate void CargoVariation(float previousRatio, float newRatio, float maxCargo);
    /// <summary>
    /// Despite its parameter names, this event is raised with the previous and new cargo amounts,
    /// not ratios.
    /// </summary>
    public event CargoVariation OnCargoVariation = (float a, float b, float c) => { };
    public delegate void RatioVariation(float previousRatio, float newRatio);
    public event RatioVariation OnRatioVariation = (float a, float b) => { };

    [SerializeField] private float fakeCargomultiplier = 1f;

    private bool vehiceReady;
    protected ICargo cargoManager;
    private IVehicleService vehicleService;

    [Inject]
    void Init(IVehicleService vehicleService)
    {
        this.vehicleService = vehicleService;
        // Disabled here so OnEnable pushes the load only when re-enabled after the vehicle is
        // ready.
        enabled = false;
        vehicleService.SubscribeVehicleReady(OnVehicleReady);
    }

    protected void OnVehicleReady()
    {
        cargoManager = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ICargo>();
        maxCargo = cargoManager.Payload * fakeCargomultiplier;
        vehiceReady = true;
        // Re-enabling runs OnEnable, which pushes the current ratio.
        enabled = true;
        vehicleService.OnCompletedSpawn += OnRespawn;
    }



    public override void SetCargo(float newCargo)
    {
        // Setting the same value changes nothing and raises no events.
        if (newCargo != cargo)
        {
            float previousRatio = ratio;
            float previousCargo = cargo;
            base.SetCargo(newCargo);
            // Before the vehicle is ready, OnEnable pushes the load once cargoManager exists.
            if (cargoManager != null)
                cargoManager.SetLoadPercentage(ratio);
            OnRatioVariation(previousRatio, ratio);
            OnCargoVariation(previousCargo, cargo, maxCargo);
        }

    }

    void OnEnable()
    {
        if (vehiceReady && cargoManager != null)
            cargoManager.SetLoadPercentage(ratio);
    }

    void OnRespawn()
    {
        SetCargo(0);
    }

    private void OnDestroy()
    {
        // If the vehicle never became ready the handler was never added, and removing it then has
        // no effect.
        vehicleService.OnCompletedSpawn -= OnRespawn;
    }
}
