using UnityEngine;

namespace VehicleDynamics
{
    public interface IVehicleTransform
    {
        Transform Transform { get; }
    }
}
