using System;
using TellaDor.Services;
using UnityEngine;

namespace VehicleFactory
{
    /// <summary>
    /// Builds traffic vehicles by id and hands each finished one to the caller.
    /// </summary>
    public interface ITrafficVehicleFactoryService : ISceneService
    {
        void Create(TrafficVehicleInfo.Id id, Action<GameObject> onVehicleCreated);
    }
}
