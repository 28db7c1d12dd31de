/*
 * Traffic service for a setup with no vehicles. It reports itself ready at once, spawns and
 * releases nothing, and answers every query with null, infinity or an empty coroutine, so code
 * that asks for traffic keeps running without a network.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleFactory;

namespace TellaDor.Services
{
    /// <summary>
    /// The traffic of a product or mode without traffic: there are no vehicles and no network to
    /// place anything on.
    /// </summary>
    public class FakeTrafficService : ITrafficService
    {
        /// <summary>
        /// Full name of the runtime type, so a subclass reports its own name.
        /// </summary>
        public string ServiceName => GetType().ToString();
        /// <summary>
        /// Always true; nothing in this class ever raises OnServiceReady or OnServiceFailed.
        /// </summary>
        public bool IsServiceReady => true;
#pragma warning disable 67
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        public event Action<float> OnTrafficIntensityChanged;
        public event Action<TArmyExplosionEvents> OnArmyExplosionSpawned;
#pragma warning restore 67

        /// <summary>
        /// Both outputs are always null, so callers must handle a missing pose.
        /// </summary>
        public void GetPositionRelativeToUserVehicle(float distance, out Vector3? position, out Quaternion? rotation)
        {
            position = null;
            rotation = null;
        }

        /// <summary>
        /// PositiveInfinity compares greater than any finite speed.
        /// </summary>
        public float GetUserLaneSpeed() => float.PositiveInfinity;

        /// <summary>
        /// Stored only; setting it does nothing else and raises no OnTrafficIntensityChanged.
        /// </summary>
        public float TrafficIntensity { get; set; }

        // Nothing to spawn or release: there is no network.
        public void SpawnCrossingEntityByDifficulty(TCrossingEntityType cType = TCrossingEntityType.pedestrian, TDifficulty diff = TDifficulty.Easy) { }
        public void SpawnAccidentByDifficulty(TDifficulty diff) { }
        public void SpawnBrokenCarByDifficulty(TDifficulty diff) { }
        public void SpawnArmyExplosionEventByDifficulty(TArmyExplosionEvents cEvent, TDifficulty diff = TDifficulty.Easy) { }
        public void SpawnVehicleByDistance(TrafficVehicleInfo.Id vehicleId, float distance = 10f, bool isEmergencyCar = false) { }

        /// <summary>
        /// Ends on the first MoveNext without yielding a value or touching output.
        /// </summary>
        public IEnumerator<float> SpawnTrafficEntity(TrafficVehicleInfo.Id id, int laneindex, CoroutineResult<TSTrafficAI> output)
        {
            yield break;
        }

        public IEnumerator<float> SpawnTrafficEntity(TrafficVehicleInfo.Id id, Vector3 pos, Quaternion rot, int laneindex, int pointIndex, CoroutineResult<TSTrafficAI> output)
        {
            yield break;
        }

        public void ReleaseTrafficEntity(TSTrafficAI entity) { }

        public TSMainManager TsMainManager => null;
    }
}
