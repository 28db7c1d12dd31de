using TellaDor.Input.Actions;
using TellaDor.Services;
using UnityEngine;
using Zenject;

/// <summary>
/// The instructor's traffic events: the roadside charge (a suspicious vehicle's explosive) ahead
/// of the user's vehicle.
/// </summary>
public class TrafficInput : BasicPIInputProxy
{
    [Inject]
    private ITrafficService trafficService;

    private System.Action suspiciousVehicleAction;

    protected override void Init()
    {
        suspiciousVehicleAction = () => trafficService.SpawnArmyExplosionEventByDifficulty(TArmyExplosionEvents.suspiciousVehicle, TDifficulty.Medium);
        // Logged once the service has placed the charge (it places none without army events).
        trafficService.OnArmyExplosionSpawned += placed => Debug.Log("Traffic event: roadside charge (" + placed + ")");
    }

    protected override bool IsReady()
    {
        return trafficService.IsServiceReady;
    }

    protected override void Tick()
    {
        CheckInputAndDo((int)Action.SUSPICIOUSVEHICLEIED, suspiciousVehicleAction);
    }
}
