/*
 * Exposes the vehicle's Transform together with its position, rotation and forward direction.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IVehicleTransform
    {
        Transform Transform { get; }
        Vector3 Position { get; }
        Quaternion Rotation { get; }
        Vector3 Forward { get; }
    }
}
