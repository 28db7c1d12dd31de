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
        suspiciousVehicleAction = () =>
        {
            Debug.Log("Traffic event: roadside charge (" + TArmyExplosionEvents.suspiciousVehicle + ")");
            trafficService.SpawnArmyExplosionEventByDifficulty(TArmyExplosionEvents.suspiciousVehicle, TDifficulty.Medium);
        };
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
