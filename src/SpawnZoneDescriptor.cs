using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A numbered zone of the circuit (1..N) holding the spawn points under it.
/// </summary>
public class SpawnZoneDescriptor : MonoBehaviour
{
    public int spawnPointIndex;

    public List<SpawnPointDescriptor> GetSpawnPoints()
    {
        return GetComponentsInChildren<SpawnPointDescriptor>(true).ToList();
    }
}
