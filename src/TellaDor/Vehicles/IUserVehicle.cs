using UnityEngine;
using VehicleDynamics;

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
        T GetComponentInVehicle<T>();
        T[] GetComponentsInVehicle<T>();
        void AddChild(Transform child);
    }
}
