using System;
using TellaDor.Services;
using TellaDor.Vehicles;
using VehicleDatabase;

namespace VehicleDynamics
{
    /// <summary>
    /// Owns the user's vehicle: it is spawned when the scene initializes and respawned on request;
    /// subscribers hear when it is ready and when each spawn starts and completes.
    /// </summary>
    public interface IVehicleService : IService
    {
        IUserVehicle MainVehicle { get; }
        bool IsSpawning { get; }
        UserVehicleHelper StaticInfo { get; }
        RemoteMotorVehicle RemoteMotorVehicle { get; }
        event Action OnStartSpawn;
        event Action OnCompletedSpawn;
        event Action OnRemoteVehicle;

        /// <summary>
        /// Calls back once the vehicle is ready: at once if it already is.
        /// </summary>
        void SubscribeVehicleReady(Action onVehicleReady);
    }
}
