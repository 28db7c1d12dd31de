using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Places the user's vehicle on the circuit's spawn points or at a requested pose.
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
