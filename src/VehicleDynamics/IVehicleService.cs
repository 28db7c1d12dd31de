using System;
using TellaDor.Services;
using TellaDor.Vehicles;

namespace VehicleDynamics
{
    /// <summary>
    /// Owns the user's vehicle: it is spawned when the scene initializes and respawned on request;
    /// subscribers hear when it is ready and when each spawn starts and completes.
    /// </summary>
    public interface IVehicleService : IService
    {
        IUserVehicle MainVehicle { get; }
        /// <summary>
        /// The trailers hitched behind the main vehicle, in order.
        /// </summary>
        IUserVehicle[] Trailers { get; }
        bool HasTrailers { get; }
        /// <summary>
        /// The last vehicle of the chain: the last trailer, or the main vehicle without one.
        /// </summary>
        IUserVehicle LastVehicle { get; }
        IRemoteMotorVehicle RemoteMotorVehicle { get; }
        VehicleDatabase.UserVehicleHelper StaticInfo { get; }
        bool IsRemoteVehicle(UnityEngine.Transform transform);
        VehicleDatabase.UserVehicleHelper RemoteStaticInfo { get; }
        bool IsSpawning { get; }
        event Action OnStartSpawn;
        event Action OnCompletedSpawn;
        event Action OnRemoteVehicle;

        /// <summary>
        /// Calls back once the vehicle is ready: at once if it already is.
        /// </summary>
        void SubscribeVehicleReady(Action onVehicleReady);
    }
}
