using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleFactory;

namespace TellaDor.Services
{
    /// <summary>
    /// The road traffic around the user's vehicle.
    /// </summary>
    public interface ITrafficService : IService
    {
        /// <summary>
        /// A spot on the traffic network at the distance from the user's vehicle; null when there
        /// is none.
        /// </summary>
        void GetPositionRelativeToUserVehicle(float distance, out Vector3? position, out Quaternion? rotation);

        /// <summary>
        /// The speed limit of the user's lane; infinity when none is known.
        /// </summary>
        float GetUserLaneSpeed();

        /// <summary>
        /// From 0 (no traffic) to 1 (full traffic).
        /// </summary>
        float TrafficIntensity { get; set; }

        void SpawnCrossingEntityByDifficulty(TCrossingEntityType cType = TCrossingEntityType.pedestrian, TDifficulty diff = TDifficulty.Easy);
        void SpawnAccidentByDifficulty(TDifficulty diff);
        void SpawnBrokenCarByDifficulty(TDifficulty diff);
        void SpawnArmyExplosionEventByDifficulty(TArmyExplosionEvents cEvent, TDifficulty diff = TDifficulty.Easy);
        void SpawnVehicleByDistance(TrafficVehicleInfo.Id vehicleId, float distance = 10f, bool isEmergencyCar = false);

        /// <summary>
        /// A coroutine that puts a vehicle of the id on the lane and sets it as the output's result.
        /// </summary>
        IEnumerator<float> SpawnTrafficEntity(TrafficVehicleInfo.Id id, int laneindex, CoroutineResult<TSTrafficAI> output);

        /// <summary>
        /// A coroutine that puts a vehicle of the id at the pose, on the lane's point, and sets it
        /// as the output's result.
        /// </summary>
        IEnumerator<float> SpawnTrafficEntity(TrafficVehicleInfo.Id id, Vector3 pos, Quaternion rot, int laneindex, int pointIndex, CoroutineResult<TSTrafficAI> output);
        void ReleaseTrafficEntity(TSTrafficAI entity);

        /// <summary>
        /// The scene's traffic network: its lanes.
        /// </summary>
        TSMainManager TsMainManager { get; }

        event Action<float> OnTrafficIntensityChanged;
        event Action<TArmyExplosionEvents> OnArmyExplosionSpawned;
    }
}
