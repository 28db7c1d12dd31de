using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A place where a vehicle may be spawned: who may spawn there (instructor, student) and which
/// vehicles.
/// </summary>
public class SpawnPointDescriptor : MonoBehaviour
{
    [Serializable]
    public class SpawnVehicle
    {
        public string name;
        public bool canSpawn;
    }

    public bool instructorCanSpawn;
    public bool studentCanSpawn;
    public List<SpawnVehicle> vehicles = new List<SpawnVehicle>();

    /// <summary>
    /// Sets the point down on the ground below it, when there is ground to hit.
    /// </summary>
    public void CalculateSpawnPosition()
    {
        if (Physics.Raycast(transform.position + Vector3.up, Vector3.down, out RaycastHit hit))
            transform.position = hit.point;
    }
}
