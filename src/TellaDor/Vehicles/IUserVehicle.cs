using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// The user's vehicle as assembled from its pieces: its id, its dynamics and its 3D model.
    /// </summary>
    public interface IUserVehicle
    {
        int Id { get; }
        IVehicle Dynamics { get; }
        GameObject Model3D { get; }
        IBreakdownController BreakdownController { get; }
        Perception.IVehiclePerceptionController PerceptionController { get; }
        T GetComponentInVehicle<T>();
        T[] GetComponentsInVehicle<T>();
        void AddChild(Transform child);
    }
}
