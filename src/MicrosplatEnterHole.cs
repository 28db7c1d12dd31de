/*
 * Lets the user's vehicle drive into a hole by turning off the listed terrain colliders while any
 * vehicle collider is inside this trigger. Colliders that enter are kept in a set, and the terrain
 * comes back only when the last one leaves or when the vehicle service reports a completed spawn.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenject;
using VehicleDynamics;

public class MicrosplatEnterHole : MonoBehaviour
{
    public List<TerrainCollider> tColliders;
    private HashSet<Collider> vehicleCollidersInside;
    private int vehicleLayer;
    private IVehicleService _vehicleService;

    // Use this for initialization
    void Start()
    {
        // A global physics setting: objects on P_Traffic never collide with P_GroundTerrain
        // anywhere in the scene.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("P_Traffic"), LayerMask.NameToLayer("P_GroundTerrain"));
        vehicleCollidersInside = new HashSet<Collider>();
        vehicleLayer = LayerMask.NameToLayer("P_UserVehicle");
    }

    [Inject]
    void OnInject(IVehicleService vehicleService)
    {
        _vehicleService = vehicleService;
        _vehicleService.OnCompletedSpawn += OnCompletedSpawn;
    }

    void OnCompletedSpawn()
    {
        SetColliders(true);
        vehicleCollidersInside.Clear();
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.layer == vehicleLayer)
        {
            SetColliders(false);
            vehicleCollidersInside.Add(c);
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.gameObject.layer == vehicleLayer)
        {
            // Remove returns false for a collider that was not recorded, such as one that entered
            // before a spawn cleared the set, so it cannot turn the terrain back on.
            if (vehicleCollidersInside.Remove(c))
            {
                if (vehicleCollidersInside.Count == 0)
                    SetColliders(true);
            }
        }
    }

    void SetColliders(bool set)
    {
        foreach (TerrainCollider tc in tColliders)
        {
            tc.enabled = set;
        }
    }

    void OnDestroy()
    {
        vehicleCollidersInside.Clear();
        vehicleCollidersInside = null;
        _vehicleService.OnCompletedSpawn -= OnCompletedSpawn;
    }
}
