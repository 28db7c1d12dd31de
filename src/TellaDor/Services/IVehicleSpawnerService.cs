using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Places the user vehicle at a spawn point of the circuit, at a pose, or at a distance along
    /// it.
    /// </summary>
    public interface IVehicleSpawnerService : ISceneService
    {
        void RequestSpawn();
        void RequestSpawnAt(int index);
        void RequestSpawnAt(Vector3 position, Quaternion rotation);
        void SpawnToTheNearestPoint();
        void NetRequestSpawnAtDistance(float distance);
    }
}
