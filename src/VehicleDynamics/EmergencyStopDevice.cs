/*
 * Vehicle component that only stores a settable Stopped flag for other components to read.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics{
public class EmergencyStopDevice : BaseVehicleComponent, IEmergencyStop
{
    public bool Stopped { get; set; }
}
}
