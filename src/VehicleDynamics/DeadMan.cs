/*
 * Vehicle component that only stores a settable IsDead flag for other components to read.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics{
public class DeadMan : BaseVehicleComponent, IDeadMan
{
    public bool IsDead { get; set; }
}
}
