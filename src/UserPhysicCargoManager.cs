/*
 * Physics-driven cargo manager that passes zone and safe-height questions to its UnloadZoneChecker
 * and flags IsUnloading for any frame in which the inherited mass changed.
 */
using UnityEngine;

public class UserPhysicCargoManager : PhysicCargoManager, DeformableTerrainsCargoManager
{
    [SerializeField] private UnloadZoneChecker _checker;
    public bool IsUnloading { get; private set; }

    private float prevMass;

    public bool IsInRightZone()
    {
        return _checker.IsInRightZone();
    }

    public bool IsUnloadingAtSafeHeight()
    {
        return _checker.IsUnloadingAtSafeHeight();
    }

    protected override void Start()
    {
        // The offset is stored before base.Start runs.
        _checker.ShovelRelativePosition = transform.position - _checker.transform.position;
        base.Start();
    }

    void Update()
    {
        IsUnloading = false;
        // Any change counts, a gain included, and the flag lasts only the frame the change is
        // seen.
        if (mass != prevMass)
        {
            IsUnloading = true;
            prevMass = mass;
        }
    }
}
