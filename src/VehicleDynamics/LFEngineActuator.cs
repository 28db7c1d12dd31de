/*
 * Each update applies the dead-man and emergency-stop flags to the lifter, clutch and powertrain,
 * using components fetched during dependency injection.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics{
[RequireComponent(typeof(IDeadMan))]
[RequireComponent(typeof(IEmergencyStop))]
public class LFEngineActuator : BaseVehicleComponent, IEngineActuator
{
    private IDeadMan _deadMan;
    private IEmergencyStop _emergencyStop;
    private ILifter _lifter;
    private IClutch _clutch;
    private IEngineExtended _powerTrain;

    public override void InjectDependencies(IContainer container)
    {
        base.InjectDependencies(container);
        _deadMan = container.GetVehicleComponent<IDeadMan>();
        _emergencyStop = container.GetVehicleComponent<IEmergencyStop>();
        _lifter = container.GetVehicleComponent<ILifter>();
        _clutch = container.GetVehicleComponent<IClutch>();
        _powerTrain = container.GetVehicleComponent<IEngineExtended>();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Either condition locks all lifter movement and opens the clutch to 0; otherwise the
        // clutch is fully engaged at 1.
        _lifter.LockAnyMovement(IsDeadOrStopped());
        _clutch.NormalizedClutch = IsDeadOrStopped() ? 0 : 1;
        // Only the emergency stop cuts the powertrain; a dead-man release alone leaves it enabled.
        _powerTrain.PowerTrainEnabled = !_emergencyStop.Stopped;
    }

    private bool IsDeadOrStopped()
    {
        return _deadMan.IsDead ||
               _emergencyStop.Stopped;
    }
}
}
