/*
 * Holds a scenery's traffic parameters as serialized fields. These cover counts, distances and
 * timing for AI traffic, respawning of overturned cars, and the mix of AI vehicle kinds. They also
 * hold emergency cars and the prefabs and entities used for incidents.
 */
using System.Collections.Generic;
using TellaDor.Services.SceneryService;
using UnityEngine;

/// <summary>
/// Traffic setting of a scenery.
/// </summary>
public class TrafficSetting : ScenerySetting
{
    [System.Serializable]
    public class AIVehicleProportion
    {
        public VehicleFactory.TrafficVehicleInfo.Id Id;

        /// <summary>
        /// The range only limits the value in the inspector; it does not make the proportions of
        /// all entries add up to 100.
        /// </summary>
        [Range(0, 100)]
        public int Proportion = 0;
    }

    [System.Serializable]
    public class EmergencyCar
    {
        public VehicleFactory.TrafficVehicleInfo.Id Id;
        /// <summary>
        /// How many of this emergency car to place in the scene, one by default.
        /// </summary>
        public int VehiclesInScene = 1;
    }

    public int totalAmountOfCars = 30;
    public int amount = 30;
    public float maxDistance = 150f;
    public float offset = 20f;
    public float closerRange = 30f;
    public float refreshTime = 0.5f;
    public bool respawnIfUpSideDown = true;
    public float respawnUpSideDownTime = 3f;
    public float respawnAltitude = 0.5f;
    public bool disableMultiThreading = true;
    public Vector3 globalPointOffset;
    public int carsCheckedPerFrame = 10;
    public float initialNotSpawningRadius = 30f;

    public List<AIVehicleProportion> VehiclesIds = new List<AIVehicleProportion>();
    public List<EmergencyCar> EmergencyCars = new List<EmergencyCar>();
    public List<GameObject> CrossingEntities = new List<GameObject>();
    public List<GameObject> ArmyExplosionEntities = new List<GameObject>();
    public GameObject CrashPrefab;
    public GameObject BrokenCarPrefab;
    public GameObject BarricadePrefab;
    public GameObject AmbushPrefab;
}
