/*
 * Each update sets the clutch system's normalized engagement from the pedal value, using the
 * clutch fetched during dependency injection.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics{
public class InchingPedal : BaseVehicleComponent, IInchingPedal
{
    private ClutchSystemAGX _clutchSystem;

    public float InchingPedalValue { get; set; }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Inverse mapping: pedal 0 gives clutch 1, pedal 0.3 gives 0.7.
        _clutchSystem.NormalizedClutch = 1 - InchingPedalValue;
    }

    public override void InjectDependencies(IContainer container)
    {
        _clutchSystem = container.GetVehicleComponent<ClutchSystemAGX>();
    }
}
}
