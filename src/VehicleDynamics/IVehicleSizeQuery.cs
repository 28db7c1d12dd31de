/*
 * Gives the vehicle's size and the local position of its back.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IVehicleSizeQuery
    {
        Vector3 Size { get; }
        Vector3 LocalBackPosition { get; }
    }
}
