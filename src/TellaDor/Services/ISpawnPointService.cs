using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The circuit's spawn zones and the current spawn point.
    /// </summary>
    public interface ISpawnPointService : ISceneService
    {
        SpawnPointDescriptor CurrentSpawnPoint { get; }
        SpawnPointDescriptor GetSpawnPointByIndex(int index);
        SpawnPointDescriptor NearestSpawnPoint(Transform target);
        SpawnPointDescriptor NextSpawnPoint();
    }
}
