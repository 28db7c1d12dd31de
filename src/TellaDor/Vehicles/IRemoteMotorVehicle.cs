using UnityEngine;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// The student's vehicle as another station sees it: its graphic vehicle.
    /// </summary>
    public interface IRemoteMotorVehicle
    {
        GameObject GraphicVehicle { get; }
        Transform Transform { get; }
        T GetComponentInGraphicVehicle<T>();
        System.Collections.Generic.List<VehicleDynamics.Breakdown.Id> VehicleBreakdownsList { get; }
    }
}
